/*
 * Note list entry for a serialized note id. On each enable it decides whether the note is open and
 * shows the locked, read or unread title. The new icon appears only for open, unread notes, and
 * the collider is enabled only when the note is open. A click opens the content view.
 */
using UnityEngine;
using Core;

namespace App
{
	public class NotePage : MonoBehaviour
	{
		[SerializeField]
		Data.NoteData noteData = null;

		[SerializeField]
		Data.EnemyData enemyData = null;

		[SerializeField]
		int id = 0;

		[SerializeField]
		UISprite title = null;

		[SerializeField]
		GameObject newIcon = null;

		Data.NoteData.Note note = null;

		void OnEnable ()
		{
			if (note == null)
			{
				note = noteData.noteList.Find(a => a.id == id);
			}

			if(note == null)
				return;

			// 開いてるか
			bool open = true;

			// Ids below 8 open once the player level is above the note id, e.g. note 3 at level 4.
			// Higher ids also need the level, plus a rare capture of every enemy.
			if(id < 8)
				open = (note.id < Archive.Player.level);

			else
			{
				// レベルが上がってないと開けない
				if (note.id > Archive.Player.level)
					open = false;
				else
					// 奇形種を全部つかまみないと開けない
					enemyData.EnemyList.ForEach(a => { if(!Archive.Enemy.GetCaptureRare(a.Id)) open = false; });
			}

			// 読んだかどうか
			bool read = Archive.Note.GetRead(note.id);

			// 開けてないならその画像
			title.spriteName =
				!open ? noteData.notOpenTitle :
					read ? note.alreadyReadTitle : note.notReadTitle;

			Debug.Log("title.spriteName:" + title.spriteName);

			// 開けてる＆未読ならnewアイコンON
			newIcon.SetActive(open && !read);
			collider.enabled = open;
		}

		void OnClick ()
		{
			if (note == null)
				return;
			NoteController.Instance.OpenContent(note.id);
			AudioManager.Instance.se.AlbumAndNoteWindow();
		}
	}
}
