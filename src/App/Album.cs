/*
 * Shows one enemy's album entry. Set finds the enemy by id in enemyData, reads its capture count
 * and its rare and seen flags from App.Archive.Enemy, and then updates the picture, icons, labels
 * and background to match. The info flag picks between two modes: the grid mode shows capture and
 * rumor counts, and the detail mode shows the capture count only, enables the rare and TV buttons,
 * and marks the entry as seen. Set fills enemy and tvOpenCapNum, and ClickEvent, RareButtonEvent
 * and TvButtonEvent read them, so those handlers do nothing useful until Set has run.
 */
using App.Data;
using UnityEngine;

namespace App
{
	public class Album : MonoBehaviour
	{
		[SerializeField]
		private TextData textData;

		[SerializeField]
		private EnemyData enemyData;

		[SerializeField]
		private UITexture picture;

		[SerializeField]
		private GameObject newIcon;

		[SerializeField]
		private GameObject rareIcon;

		[SerializeField]
		private UISprite tvIcon;

		[SerializeField]
		private string tvOnName;

		[SerializeField]
		private string tvOffName;

		[SerializeField]
		private UILabel nameLabel;

		[SerializeField]
		private UILabel numLabel;

		[SerializeField]
		private UISprite entryBg;

		[SerializeField]
		private string normalEntryBgName;

		[SerializeField]
		private string rareEntryBgName;

		[SerializeField]
		private Texture nonePicture;

		[SerializeField]
		private bool info;

		[SerializeField]
		private AlbumInfo albumInfo;

		/// <summary>
		/// Null until Set finds a matching id, and also when the id given to Set matches no enemy.
		/// </summary>
		private EnemyData.Enemy enemy;

		/// <summary>
		/// Largest openCapNum over all rumors, recomputed on each Set call. It stays -1 before the
		/// first Set call and when the rumor list is empty.
		/// </summary>
		private int tvOpenCapNum = -1;

		private void Start()
		{
			UIEventTrigger eventTrigger = GetComponent<UIEventTrigger>();
			if (eventTrigger != null)
			{
				// Assigning a new list replaces any click handlers set in the inspector, so
				// ClickEvent becomes the only one.
				eventTrigger.onClick = new System.Collections.Generic.List<EventDelegate>
				{
					new EventDelegate(ClickEvent)
				};
			}
		}

		private void ClickEvent()
		{
			if (enemy != null)
			{
				Core.Singleton<AlbumController>.Instance.OpenAlbum(enemy.Id);
				Core.Singleton<AudioManager>.Instance.se.AlbumAndNoteWindow();
			}
		}

		public void Set(int enemyId)
		{
			// List.Find returns null when no id matches, and the lines below treat a null enemy as
			// zero captures with no rare or seen flag.
			enemy = enemyData.EnemyList.Find((EnemyData.Enemy a) => a.Id == enemyId);
			int capNum = (enemy != null) ? App.Archive.Enemy.GetCaptureNum(enemy.Id) : 0;
			bool rare = enemy != null && App.Archive.Enemy.GetCaptureRare(enemy.Id);
			bool sawAlbum = enemy != null && App.Archive.Enemy.GetSawAlbum(enemy.Id);
			tvOpenCapNum = -1;
			// Takes the maximum threshold. For example, rumors with openCapNum 1, 3 and 5 give
			// tvOpenCapNum 5.
			enemyData.rumor.ForEach(delegate(EnemyData.Rumor a)
			{
				tvOpenCapNum = ((tvOpenCapNum < a.openCapNum) ? a.openCapNum : tvOpenCapNum);
			});
			rareIcon.SetActive(rare);
			entryBg.spriteName = (rare ? rareEntryBgName : normalEntryBgName);
			tvIcon.enabled = (enemy != null && enemy.TV);
			// The icon shows the off sprite until the capture count reaches the highest rumor
			// threshold. For example, with tvOpenCapNum 5, a capNum of 3 shows off and a capNum of
			// 5 shows on.
			tvIcon.spriteName = ((tvOpenCapNum > capNum) ? tvOffName : tvOnName);
			if (!info)
			{
				// Counts the rumors unlocked by the current capture count. For example, thresholds
				// 1, 3 and 5 with capNum 3 give 2. This list is read from DataManager's enemyData,
				// not from the serialized enemyData field.
				int rumorOpenNum = 0;
				global::Core.Singleton<DataManager>.Instance.enemyData.rumor.ForEach(delegate(EnemyData.Rumor a)
				{
					if (a.openCapNum <= capNum)
					{
						rumorOpenNum++;
					}
				});
				// Joins two text templates with a newline and fills them with the capture count as
				// {0} and the unlocked rumor count as {1}.
				numLabel.text = string.Format(textData.GetText("Album_Num") + "\n" + textData.GetText("Album_Rumor"), capNum, rumorOpenNum, 5);
			}
			else
			{
				// info is always true in this branch, so the TV collider only accepts taps while
				// the icon is shown.
				tvIcon.collider.enabled = (info && tvIcon.enabled);
				numLabel.text = string.Format("捕獲数\n{0:D3}", capNum);
			}
			// capNum is 0 whenever enemy is null, so this branch never dereferences a null enemy.
			if (capNum > 0)
			{
				picture.mainTexture = (rare ? enemy.RarePicture : enemy.NormalPicture);
				nameLabel.text = enemy.Name;
				nameLabel.color = (rare ? Color.white : Color.black);
				numLabel.color = ((!info) ? (rare ? Color.white : Color.black) : Color.black);
				newIcon.SetActive(!sawAlbum);
			}
			else
			{
				picture.mainTexture = nonePicture;
				nameLabel.text = "？？？";
				nameLabel.color = Color.gray;
				numLabel.color = Color.gray;
				newIcon.SetActive(false);
			}
			// Runs only in detail mode. newIcon was already set from the old flag, so this view
			// still shows the new icon and later Set calls hide it.
			if (capNum > 0 && info && !sawAlbum)
			{
				App.Archive.Enemy.SetSawAlbum(enemy.Id, true);
			}
		}

		/// <summary>
		/// Swaps between the normal and rare picture. The current state is worked out by comparing
		/// the shown texture with NormalPicture. The swap happens only if a rare capture is stored,
		/// but the button sound plays either way once an enemy is set in detail mode.
		/// </summary>
		public void RareButtonEvent()
		{
			if (enemy == null || !info)
			{
				return;
			}
			if (App.Archive.Enemy.GetCaptureRare(enemy.Id))
			{
				bool rare = picture.mainTexture == enemy.NormalPicture;
				picture.mainTexture = (rare ? enemy.RarePicture : enemy.NormalPicture);
				entryBg.spriteName = (rare ? rareEntryBgName : normalEntryBgName);
				nameLabel.color = (rare ? Color.white : Color.black);
				if (albumInfo != null)
				{
					albumInfo.SetColor(rare);
				}
			}
			Core.Singleton<AudioManager>.Instance.se.Button();
		}

		public void TvButtonEvent()
		{
			// An empty URL disables the button completely: no URL opens, no message appears and no
			// sound plays.
			if (enemy != null && info && enemy.TV && enemy.URL != string.Empty)
			{
				// Opens the URL only when the capture count has reached the highest rumor
				// threshold and the enemy's openSun time has passed. Otherwise a message window
				// opens instead.
				if (tvOpenCapNum <= App.Archive.Enemy.GetCaptureNum(enemy.Id) && enemy.openSun <= TimeManager.now)
				{
					Application.OpenURL(enemy.URL);
				}
				else
				{
					Core.Singleton<App.Window.MessageWindow>.Instance.Set(textData.GetText("Album_TvNoWindow"));
					Core.Singleton<App.Window.MessageWindow>.Instance.Open();
				}
				Core.Singleton<AudioManager>.Instance.se.Button();
			}
		}
	}
}
