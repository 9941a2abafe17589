/*
 * Static helpers for GameObject pooling, HSV-to-RGB conversion, 2D angle and direction math,
 * delayed callbacks and random values. The pool methods share a list owned by the caller.
 * CreateObject adds inactive children to it, UseObject reactivates an entry or creates one, and
 * ActiveObject collects the active entries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Core {
	public static class Tools {
		/// <summary>
		/// Resets the local transform after parenting, so the copy sits at the parent's origin;
		/// with no parent it stays a root object.
		/// </summary>
		public static GameObject CreateObject (GameObject prefab, GameObject parent = null) {
			GameObject createObject = UnityEngine.Object.Instantiate (prefab) as GameObject;

			if (createObject != null) {
				Transform transform = createObject.transform;

				if (parent != null) {
					transform.parent = parent.transform;
					createObject.layer = parent.layer;
				}

				transform.localPosition = Vector3.zero;
				transform.localRotation = Quaternion.identity;
				transform.localScale = Vector3.one;
			}

			return createObject;
		}

		public static GameObject CreateObject (GameObject prefab, GameObject parent, ref List<GameObject> list) {
			if (list == null) {
				list = new List<GameObject> ();
			}

			GameObject createObject = NGUITools.AddChild (parent, prefab);
			list.Add (createObject);
			createObject.SetActive (false);

			return createObject;
		}

		/// <summary>
		/// Reactivates the first inactive non-null entry. Destroyed entries are skipped, not
		/// removed, and a new child is added only when nothing can be reused.
		/// </summary>
		public static GameObject UseObject (GameObject prefab, GameObject parent, ref List<GameObject> list) {
			if (list == null) {
				list = new List<GameObject> ();
			} else {
				foreach (GameObject obj in list) {
					if (obj == null) {
						continue;
					}

					if (obj.activeSelf == false) {
						obj.SetActive (true);
						return obj;
					}
				}
			}

			GameObject createObject = CreateObject (prefab, parent, ref list);
			createObject.SetActive (true);

			return createObject;
		}

		public static List<GameObject> ActiveObject (List<GameObject> list) {
			List<GameObject> activeList = new List<GameObject> ();
			if (list != null) {
				foreach (GameObject obj in list) {
					if (obj == null) {
						continue;
					}

					if (obj.activeSelf == true) {
						activeList.Add (obj);
					}
				}
			}

			return activeList;
		}


		public static Color GetRGBColorFromHSV (float hue, float saturation, float val) {
			if (saturation <= 0) {
				return new Color (val, val, val);
			}

			// Hue is in degrees: hue 150 gives i = 2 and f = 0.5, so the result is (p, val, t). A
			// hue of -60 or less makes i negative, matches no case and returns white.
			int i = (int)hue / 60 % 6;
			float f = hue / 60f - (int)hue / 60;

			float p = val * (1 - saturation);
			float q = val * (1 - f * saturation);
			float t = val * (1 - (1 - f) * saturation);

			switch (i) {
			case 0:
				return new Color (val, t, p);

			case 1:
				return new Color (q, val, p);

			case 2:
				return new Color (p, val, t);

			case 3:
				return new Color (p, q, val);

			case 4:
				return new Color (t, p, val);

			case 5:
				return new Color (val, p, q);
			}

			return Color.white;
		}

		public static float LookAt2D (Vector2 pos, Vector2 targetPos) {
			// Returns degrees in [0, 360): 0 when the target is straight up (+y), 270 when it is
			// directly to the right.
			float angle = Mathf.Atan2 (pos.y - targetPos.y, pos.x - targetPos.x) * 180 / Mathf.PI + 90;
			return angle < 0 ? 360 + angle : angle;
		}

		public static Vector2 FromTargetToVector2D (Vector2 pos, Vector2 targetPos) {
			float x = targetPos.x - pos.x;
			float y = targetPos.y - pos.y;

			// For (0,0) to (3,4) the length is 5, giving (0.6, 0.8); equal points divide 0 by 0
			// and give NaN.
			float length = Mathf.Sqrt (Mathf.Pow (x, 2) + Mathf.Pow (y, 2));
			x = x / length;
			y = y / length;
			
			return new Vector2 (x, y);
		}

		public static class Coroutine {
			/// <summary>
			/// Must be started with StartCoroutine; it waits in scaled time.
			/// </summary>
			public static IEnumerator Delay (float time, Action callback) {
				yield return new WaitForSeconds (time);

				if (callback != null) {
					callback ();
				}
			}

		}

		public static class Random {
			public static int Int (int max) {
				return Int (0, max);
			}

			/// <summary>
			/// The int overload of UnityEngine.Random.Range excludes max, so Int(2) in Bool yields
			/// 0 or 1 with equal chance.
			/// </summary>
			public static int Int (int min, int max) {
				return UnityEngine.Random.Range (min, max);
			}

			public static float Float (float max) {
				return Float (0, max);
			}

			public static float Float (float min, float max) {
				return UnityEngine.Random.Range (min, max);
			}

			public static bool Bool () {
				return (Int (2) == 0)? false: true;
			}

			public static float Value {
				get {
					return UnityEngine.Random.value;
				}
			}
		}
	}
}
