/*
 * Drives the enemy status badge each frame from the archive. It shows an app sprite for the active
 * enemy, or otherwise a mood animation that grows with the lottery count. The advent effect holds
 * the badge back while it plays, and the whole badge is hidden while the album screen is open. A
 * change of mood plays a sound and shows one of three mood effect objects, which MoodChangeDisable
 * hides again.
 */
using App.Archive;
using App.Data;
using Core;
using UnityEngine;

namespace App
{
    public class Status : MonoBehaviour
    {
        private const string StatusMoodNone = "";
        private const string StatusMoodEmpty = "Empty";
        private const string StatusMoodWeak = "status_mood_weak";
        private const string StatusMoodMedium = "status_mood_medium";
        private const string StatusMoodStrong = "status_mood_strong";
        
        [SerializeField]
        private UISprite app;

        [SerializeField]
        private Animator mood;

        [SerializeField]
        private string appNew;

        [SerializeField]
        private string appPrefix;

        [SerializeField]
        private string rareAppSuffix;

        [SerializeField]
        private GameObject adventEffect;

        [SerializeField]
        private GameObject moodWeak;

        [SerializeField]
        private GameObject moodMedium;

        [SerializeField]
        private GameObject moodStrong;

        [SerializeField]
        private GameObject levelUpEffect;


        private string moodPlayMode = string.Empty;

        private string beforeMoodPlayMode = string.Empty;

        private void Update()
        {
            // With an enemy active and neither effect playing, the sprite is appNew for an enemy
            // never captured, and otherwise appPrefix followed by the enemy's level, so level 3
            // gives appPrefix + "3".
            if (Archive.Enemy.Active && !this.adventEffect.activeSelf && !this.levelUpEffect.activeSelf)
            {
                EnemyData.Enemy enemy = Singleton<DataManager>.Instance.enemyData.EnemyList.Find(a => a.Id == Archive.Enemy.Id);

                int captureNum = Archive.Enemy.GetCaptureNum(enemy.Id);
                
                this.app.spriteName = captureNum == 0 ? this.appNew : this.appPrefix + enemy.Level;
                
                this.mood.Play(StatusMoodEmpty);
                this.MoodChangeDisable();
            }
            else if (!this.adventEffect.activeSelf)
            {
                // This branch is also reached with an enemy active while the level-up effect
                // plays, as long as the advent effect is hidden.
                this.app.spriteName = string.Empty;

                int lotteryNum = Archive.Enemy.LotteryNum;

                // Lottery count maps to mood as follows: 0 or less is Empty, 1 is Weak, 2 to 3 is
                // Medium, and 4 or more is Strong. A count of 3 therefore gives Medium.
                this.moodPlayMode =
                    (lotteryNum <= 0) ? StatusMoodEmpty :
                    (lotteryNum <= 1) ? StatusMoodWeak :
                    (lotteryNum <= 3) ? StatusMoodMedium :
                    StatusMoodStrong;

                this.mood.Play(this.moodPlayMode);

                // status mood effect
                {
                    // Sound and effect fire only when the mood changes, never for Empty, and not
                    // for the first mood picked after creation, since beforeMoodPlayMode keeps its
                    // initial value until this block first runs.
                    if (this.moodPlayMode != this.beforeMoodPlayMode)
                    {
                        if (moodPlayMode != StatusMoodEmpty && beforeMoodPlayMode != string.Empty)
                        {
                            Singleton<AudioManager>.Instance.se.EnemyStatus();

                            this.MoodChangeEnable();
                        }

                        this.beforeMoodPlayMode = this.moodPlayMode;
                    }
                }
            }
            else
            {
                // While the advent effect plays, the badge is cleared.
                this.app.spriteName = string.Empty;
                
                this.mood.Play(StatusMoodEmpty);
                this.MoodChangeDisable();
            }

            // The album controller may not exist. When it does and its object is active, the badge
            // is hidden; in every other case it is shown again.
            if (Singleton<AlbumController>.Instance != null)
            {
                if (Singleton<AlbumController>.Instance.gameObject.activeSelf)
                {
                    this.app.enabled = false;
                    this.mood.gameObject.SetActive(false);
                    this.MoodChangeDisable();
                }
                else
                {
                    this.app.enabled = true;
                    this.mood.gameObject.SetActive(true);
                }
            }
            else
            {
                this.app.enabled = true;
                this.mood.gameObject.SetActive(true);
            }
        }

        private void MoodChangeEnable()
        {
            // Shows only the effect matching the current mood. Empty or any other value leaves the
            // three objects as they are.
            switch (this.moodPlayMode)
            {
                case StatusMoodWeak:
                    {
                        this.moodWeak.SetActive(true);
                        this.moodMedium.SetActive(false);
                        this.moodStrong.SetActive(false);
                    }
                    break;
                case StatusMoodMedium:
                    {
                        this.moodWeak.SetActive(false);
                        this.moodMedium.SetActive(true);
                        this.moodStrong.SetActive(false);
                    }
                    break;
                case StatusMoodStrong:
                    {
                        this.moodWeak.SetActive(false);
                        this.moodMedium.SetActive(false);
                        this.moodStrong.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
        }

        private void MoodChangeDisable()
        {
            this.moodWeak.SetActive(false);
            this.moodMedium.SetActive(false);
            this.moodStrong.SetActive(false);
        }
    }
}
