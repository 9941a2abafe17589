using UnityEngine;

namespace App.Utility
{
  public class AnimeEvent : MonoBehaviour
  {
		// フラグ
		private bool inactive;

		// メソッド

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
			// Deactivation is deferred to the next Update so that Inactive can be called from an
			// animation event without disabling the object mid-callback.
			if (inactive)
			{
				inactive = false;
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 不活性化
		/// </summary>
		public void Inactive()
		{
			inactive = true;
		}
	}
}
