/*
 * Detail view for one note page. Set looks up the note by id, sizes the texture and its
 * BoxCollider to the note's image, and shows the new icon if the note is unread. CloseEvent marks
 * the note read and asks NoteController to close the view.
 */
using UnityEngine;
using Core;

namespace App
{
	public class NoteContent : MonoBehaviour
	{
		[SerializeField]
		Data.NoteData noteData = null;

		[SerializeField]
		UITexture texture = null;

		[SerializeField]
		GameObject newIcon = null;

		[SerializeField]
		UIScrollView scrollView = null;

		int id = 0;

		void OnEnable ()
		{
			scrollView.verticalScrollBar.value = 0;
			scrollView.UpdatePosition();
		}

		public void Set (int id)
		{
			Data.NoteData.Note note = noteData.noteList.Find(a => a.id == id);

			this.id = note.id;

			texture.mainTexture = note.text;
			texture.width = note.textWidth;
			texture.height = note.textHeight;

			BoxCollider collider = texture.GetComponent<BoxCollider>();
			// Resizes the collider so its hit area matches the resized image; the z depth is kept.
			collider.size = new Vector3(note.textWidth, note.textHeight, collider.size.z);

			newIcon.SetActive(!Archive.Note.GetRead(note.id));
		}

		public void CloseEvent ()
		{
			Archive.Note.SetRead(id, true);
			NoteController.Instance.CloseContent();
			AudioManager.Instance.se.AlbumAndNoteWindow();
		}
	}
}
