/*
 * Stores the T component in a private static field on Awake and logs an error if one was already
 * stored.
 */
using UnityEngine;

namespace Core {
	public abstract class StaticBehaviour<T> : MonoBehaviour
		where T : MonoBehaviour {

		private static T instance;

		protected StaticBehaviour () {
		}

		protected void Awake () {
			if (instance != null) {
				Debug.LogError (typeof(T) + " instance is already exists.");
			}
			instance = GetComponent (typeof(T)) as T;
			return;
		}
	}
}
