/*
 * Enables its sprite while any entry 1 to 8 is open and unread in Archive.Note, rechecking every
 * 31 frames. Start puts counter above the threshold and calls Update, so the first check runs at
 * once.
 */
using UnityEngine;
using App.Data;

namespace App
{
	public class UINoteNew : MonoBehaviour
	{
		[SerializeField]
		private EnemyData enemyData;

		private UISprite sprite;

		private void Awake ()
		{
			sprite = GetComponent<UISprite> ();
		}

		private int counter;

		private void Start ()
		{
			counter = 1000;

			Update();
		}

		private void Update ()
		{
			counter++;

			if(30 < counter)
			{
				counter = 0;
				var active = false;

				for(var i = 1; i <= 8; i++)
				{
					if(OpenCheck(i) && !ReadCheck(i))
					{
						active = true;
						break;
					}
				}

				sprite.enabled = active;
			}
		}

		private bool OpenCheck (int id)
		{
			var open = true;

			// Ids below 8 open once player level exceeds the id, so level 3 opens 1 and 2. Id 8
			// needs level 8 and a rare capture of every enemy.
			if(id < 8)
			{
				open = id < Archive.Player.level;
			}
			else
			{
				if(Archive.Player.level < id)
				{
					open = false;
				}
				else
				{
					enemyData.EnemyList.ForEach (a =>
						{
							if(!Archive.Enemy.GetCaptureRare (a.Id))
							{
								open = false;
							}
						});
				}
			}

			return open;
		}

		private bool ReadCheck (int id)
		{
			return Archive.Note.GetRead (id);
		}
	}
}
