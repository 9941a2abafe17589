/*
 * Window that lists every tutorial in tutorialData using pooled TutorialItem rows. Open fills the
 * rows, repositions the grid and resets the scroll before opening through the base window. The
 * close action hides every row.
 */
using UnityEngine;
using App.Window;
using System.Collections.Generic;
using Core;

namespace App
{
	public class TutorialList : WindowBase<TutorialList>
	{
		[SerializeField]
		Data.TutorialData tutorialData = null;

		[SerializeField]
		TutorialItem item = null;

		[SerializeField]
		UIGrid summonList = null;

		[SerializeField]
		UIScrollView scrollView = null;

		List<GameObject> goList;

		void Start ()
		{
			closeAction = (() => { goList.ForEach(a => a.SetActive(false)); });
		}

		public void Open ()
		{
			tutorialData.tutorialList.ForEach(a =>
				{
					GameObject go = Tools.UseObject(item.gameObject, summonList.gameObject, ref goList);
					go.GetComponent<TutorialItem>().Set(a);
				});

			summonList.Reposition();
			scrollView.verticalScrollBar.value = 0;
			scrollView.UpdatePosition();

			// base is required here, because a plain Open() call would resolve to this method and
			// recurse.
			base.Open();
		}

		public void CloseEvent ()
		{
			Close();
			AudioManager.Instance.se.Button();
		}
	}
}
