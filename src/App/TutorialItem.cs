/*
 * Row in the tutorial list that shows a tutorial's title and, when clicked, opens TutorialWindow
 * at that tutorial's id. OnDisable clears the row for reuse from the pool.
 */
using UnityEngine;
using System.Collections;
using Core;
using App.Window;
using System.Collections.Generic;

namespace App
{
	public class TutorialItem : MonoBehaviour
	{
		[SerializeField]
		UILabel label = null;

		Data.TutorialData.Tutorial tutorial = null;

		IEnumerator Start ()
		{
			yield return null;
			transform.localScale = Vector3.one;
		}

		void OnDisable ()
		{
			tutorial = null;
			label.text = string.Empty;
		}

		void OnClick ()
		{
			TutorialWindow.Instance.Open(tutorial.id, false);
		}

		public void Set (Data.TutorialData.Tutorial tutorial)
		{
			this.tutorial = tutorial;

			// Zero-padded number as the name, e.g. 4 becomes "004".
			gameObject.name = string.Format("{0:D3}", tutorial.number);
			label.text = tutorial.title;

			StartCoroutine(Start());
		}
	}
}
