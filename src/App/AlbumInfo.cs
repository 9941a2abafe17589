/*
 * Popup showing one enemy's album entry and its numbered rumor lines. Enabling it grows the wrap
 * from 0.1 to full scale over 0.2 s. CloseEvent shrinks the wrap back and attaches closeFinished,
 * so the object deactivates only once that tween ends.
 */
using Core;
using Core.Extend;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace App
{
	public class AlbumInfo : MonoBehaviour
	{
		[SerializeField]
		private GameObject wrap;
		[SerializeField]
        private List<AlbumInfoRumor> rumorList;
        [SerializeField]
        private Album album;
        private static readonly float PopUpTime = 0.2f;
		private Vector3 disableScale;

		private EventDelegate closeFinished;

		private void Awake()
		{
			this.disableScale = new Vector3(0.1f, 0.1f, 0.1f);

			this.closeFinished = new EventDelegate(delegate
			{
				base.gameObject.SetActive(false);
			});
		}

		private void OnEnable()
		{
			this.wrap.transform.localScale = this.disableScale;
			TweenScale tweenScale = TweenScale.Begin(this.wrap, AlbumInfo.PopUpTime, Vector3.one);
			// Removes any finish callback left on the wrap's tween, such as the close callback, so
			// the popup is not switched off just after it opens.
			tweenScale.onFinished.Clear();
		}

		public void Set(int enemyId)
		{
            album.Set(enemyId);
			foreach (AlbumInfoRumor rumor in this.rumorList)
			{
				int index = this.rumorList.IndexOf(rumor);
				// Rumors are numbered from 1 by their place in the list.
				rumor.Set(enemyId, index + 1);
			}
		}
        public void SetColor(bool rare)
        {
            rumorList.ForEach(a =>
            {
                a.SetColor(rare);
            });
        }
		public void CloseEvent()
		{
			TweenScale tweenScale = TweenScale.Begin(this.wrap, AlbumInfo.PopUpTime, this.disableScale);
			tweenScale.onFinished.Clear();
			tweenScale.onFinished.Add(this.closeFinished);
            AudioManager.Instance.se.AlbumAndNoteWindow();
		}
	}
}
