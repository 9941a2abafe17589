/*
 * Extension methods that replace only the alpha of a SpriteRenderer's colour, either with a given
 * value or by adding to the current alpha.
 */
using UnityEngine;

namespace Core.Extend {
	public static class SpriteRendererExtend {
		private static Color color;

		public static void SetAlpha (this SpriteRenderer spriteRenderer, float value) {
			color = spriteRenderer.color;

			spriteRenderer.color = new Color (color.r, color.g, color.b, value);
		}

		public static void AddAlpha (this SpriteRenderer spriteRenderer, float value) {
			SetAlpha (spriteRenderer, spriteRenderer.color.a + value);
		}
	}
}
