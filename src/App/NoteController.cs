/*
 * Note screen controller that picks the BGM on enable and swaps between the page list and a single
 * note's content.
 */
using UnityEngine;

namespace App
{
	public class NoteController : ControllerBase<NoteController>
	{
		[SerializeField]
		NoteContent noteContent = null;

		[SerializeField]
		GameObject pageList = null;

		void OnEnable ()
		{
			// 捜索状態じゃないなら
			if (!Archive.Enemy.Active)
				AudioManager.Instance.bgm.Note();
			else
				AudioManager.Instance.bgm.EnemyAdvent();
		}

		public void OpenContent (int pageId)
		{
			noteContent.Set(pageId);
			noteContent.gameObject.SetActive(true);
		}

		public void CloseContent ()
		{
			// Toggling pageList off and on reruns each NotePage's OnEnable, which refreshes titles
			// and new icons after a note has been read.
			pageList.SetActive(false);
			pageList.SetActive(true);
			noteContent.gameObject.SetActive(false);
		}
	}
}
