/*
 * Base class that gives MonoBehaviours their instance through the static Instance property, set in
 * Awake. A later Awake logs an error and overwrites it.
 */
using UnityEngine;

namespace Core {
	public abstract class Singleton<T> : MonoBehaviour
		where T : MonoBehaviour {

		private static T instance;

		protected Singleton () {
		}

		protected void Awake () {
			if (instance != null) {
				Debug.LogError (typeof(T) + " instance is already exists.");
			}
			instance = GetComponent<T> ();
		}

		public static T Instance {
			get {
				return instance;
			}
		}

	}
}
