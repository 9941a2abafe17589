using UnityEngine;
using Core;

namespace App.Utility
{
	public class DebugLog : MonoBehaviour
  {
		[SerializeField]
		private bool debugLog;
		[SerializeField]
		private bool output;

		// ログ
		public string log
		{
			get;
			private set;
		}

		// メソッド

		/// <summary>
		/// 起きた
		/// </summary>
		private void Awake()
		{
			// The component disables itself at startup, so Update never runs; Add always returns
			// an empty string and Clear does nothing.
			enabled = false;
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update()
		{
		}

		/// <summary>
		/// 追加
		/// </summary>
		/// <param name="message">メッセージ</param>
		public string Add(string message)
		{
			return string.Empty;
		}

		/// <summary>
		/// 削除
		/// </summary>
		public void Clear()
		{
		}
	}
}
