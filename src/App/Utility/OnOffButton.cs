/*
 * Shows onTexture or offTexture on uiTexture according to the flag passed to TextureUpdate;
 * nothing changes until it is called.
 */
using UnityEngine;

namespace App.Utility
{
	public class OnOffButton : MonoBehaviour
	{
		[SerializeField]
		private Texture onTexture;
		[SerializeField]
		private Texture offTexture;
		[SerializeField]
		private UITexture uiTexture;

		/// <summary>
		/// テクスチャ更新
		/// </summary>
		/// <param name="on">オン</param>
		public void TextureUpdate(bool on)
		{
			uiTexture.mainTexture = on ? onTexture : offTexture;
		}
	}
}
