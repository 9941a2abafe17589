/*
 * Jitters the hint icon around its starting local position. On enable it jumps straight to a
 * random offset, scale and rotation. Then, every 0.1–0.5 s, it tweens to a new offset within ±10
 * units and to a scale nudged by up to ±0.05 and clamped to 0.6–0.8. Each step also starts a
 * separate coroutine that turns the icon by up to ±10 degrees over that step's duration.
 */
using UnityEngine;
using System.Collections;
using Core;

namespace App
{
	public class MapHintIcon : MonoBehaviour
	{
		void OnEnable ()
		{
			StartCoroutine("Anime");
		}

		void OnDisable ()
		{
			StopCoroutine("Anime");
		}

		IEnumerator Anime ()
		{
			Transform trans = transform;
			// pos is captured once, so every offset is taken from the original position and the
			// icon does not drift.
			Vector3 pos = trans.localPosition;

			TweenPosition.Begin(gameObject, 0, RndPos(pos, 20f));
			// Duration 0 applies the first values at once. The wide 2f range lets the starting
			// scale land anywhere before it is clamped.
			TweenScale.Begin(gameObject, 0, RndScale(trans.localScale.z, 2f, 0.6f, 0.8f));
			AddRotation(trans, 0f, 60f);

			while(true)
			{
				float time = Tools.Random.Float(0.1f, 0.5f);

				TweenPosition.Begin(gameObject, time, RndPos(pos, 20f));
				TweenScale.Begin(gameObject, time, RndScale(trans.localScale.z, 0.1f, 0.6f, 0.8f));
				AddRotation(trans, time, 20f);

				yield return new WaitForSeconds(time);
			}
		}

		Vector3 RndPos (Vector3 pos, float value)
		{
			return new Vector3(pos.x + RandomFloat(value), pos.y + RandomFloat(value), pos.z);
		}

		Vector3 RndScale (float scale, float value, float min, float max)
		{
			float s = Mathf.Clamp(scale + RandomFloat(value), min, max);
			return new Vector3(s,s,s);
		}

		void AddRotation (Transform trans, float time, float value)
		{
			StartCoroutine(_AddRotation(trans, time, value));
		}

		IEnumerator _AddRotation (Transform trans, float time, float value)
		{
			// value becomes a random angle within ±value/2 that is spread over time. The final
			// assignment lands exactly on the target, including when time is 0 and the loop is
			// skipped.
			value = RandomFloat(value);
			Vector3 euler = trans.localEulerAngles;

			float timer = 0;

			while(timer < time)
			{
				timer += Time.deltaTime;
				trans.localEulerAngles = new Vector3(euler.x, euler.y, euler.z + value * timer / time);
				yield return null;
			}

			trans.localEulerAngles = new Vector3(euler.x, euler.y, euler.z + value);
		}

		float RandomFloat (float range)
		{
			// Symmetric range around zero, e.g. range 20 gives -10 to 10.
			return Tools.Random.Float(-range / 2f, range / 2f);
		}
	}
}
