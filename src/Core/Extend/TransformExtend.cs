/*
 * Lets a transform's local scale be set from three numbers in one call.
 */
using UnityEngine;

namespace Core.Extend {
	public static class TransformExtend {
		public static void SetLocalScale (this Transform transform, float x, float y, float z) {
			transform.localScale = new Vector3 (x, y, z);
		}
	}
}
