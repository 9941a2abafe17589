/*
 * Runs after the capture view closes. It waits frame by frame until the level-up effect, the
 * tutorial window and the message window have all closed. Then it may show the deferred fish
 * tutorial and wait for that too. Next it looks for a rumor this capture unlocked and shows its
 * message, and rumor 5 adds a final message whose text depends on the enemy's TV flag. Each path
 * ends in Close, which opens tutorial 11 and deactivates this object.
 */
using Core;
using System;
using System.Collections;
using UnityEngine;
namespace App
{
    public class GetEnemyClose : MonoBehaviour
    {
        [SerializeField]
        private Data.TextData textData;
        [SerializeField]
        private Data.EnemyData enemyData;
        [SerializeField]
        private GameObject levelUpEffect;

        /// <summary>
        /// Set by AreaController when the fish tutorial had to wait for the capture flow, and
        /// cleared here once shown.
        /// </summary>
        public bool addFishTutorial;

        private void OnEnable()
        {
            base.StartCoroutine(this.CloseEvent());
        }

        private void Close()
        {
            Singleton<App.Window.TutorialWindow>.Instance.Open(11, true);
            this.gameObject.SetActive(false);
        }

        private IEnumerator CloseEvent()
        {
            // The three waits run one after another, so later windows wait for earlier ones to
            // close.
            while (levelUpEffect.activeSelf)
            {
                yield return null;
            }

            while (Singleton<App.Window.TutorialWindow>.Instance.open)
            {
                yield return null;
            }

            while (Singleton<App.Window.MessageWindow>.Instance.open)
            {
                yield return null;
            }

            if (addFishTutorial)
            {
                addFishTutorial = false;
                Singleton<App.Window.TutorialWindow>.Instance.Open(9, true);
                // The tutorial opens on the window's next update, so the wait starts a frame later.
                yield return null;
                while (Singleton<App.Window.TutorialWindow>.Instance.open)
                {
                    yield return null;
                }
            }

            int capNumAfter = Archive.Enemy.GetCaptureNum(Archive.Enemy.Id);
            // AdventNum is taken as the captures gained this encounter. For example, 5 captures
            // after an encounter of 2 gives 3 before.
            int capNumBefore = capNumAfter - Archive.Enemy.AdventNum;
            Data.EnemyData.Rumor rumor = null;
            foreach (var a in Singleton<DataManager>.Instance.enemyData.rumor)
            {
                // A rumor whose unlock count lies above the count before and at or below the count
                // after counts as new. With 3 before and 5 after, counts 4 and 5 both qualify, but
                // only the first in table order is shown.
                if (capNumBefore < a.openCapNum && capNumAfter >= a.openCapNum)
                {
                    rumor = a;
                    break;
                }
            }

            if (rumor != null)
            {
                // Close is handed to the message window as its close action, so tutorial 11 and
                // deactivation wait until the rumor messages end.
                OpenRumorWindow(rumor.number, () => 
                {
                    if (rumor.number == 5)
                    {
                        if (enemyData.EnemyList.Find(a => a.Id == Archive.Enemy.Id).TV)
                        {
                            OpenLastRumorTVWindow(Close);
                        }
                        else
                        {
                            OpenLastRumorWindow(Close);
                        }
                    }
                    else
                    {
                        this.Close();
                    }
                });
            }
            else
            {
                this.Close();
            }
        }

        private void OpenRumorWindow(int number, System.Action closeAction)
        {
            // The rumor text format takes the rumor number.
            string localText = string.Format(textData.GetText("GetEnemy_Rumor"), number);
            OpenWindow(localText, closeAction);
        }

        private void OpenLastRumorWindow(System.Action closeAction)
        {
            string localText = textData.GetText("GetEnemy_LastRumor"); 
            OpenWindow(localText, closeAction);
        }

        private void OpenLastRumorTVWindow(System.Action closeAction)
        {
            string localText = textData.GetText("GetEnemy_LastRumorTV"); 
            OpenWindow(localText, closeAction);
        }
        private void OpenWindow(string text, System.Action closeAction)
        {
            // The text and close action are set before Open.
            Singleton<App.Window.MessageWindow>.Instance.Set(text);
            Singleton<App.Window.MessageWindow>.Instance.closeAction = closeAction;
            Singleton<App.Window.MessageWindow>.Instance.Open();
        }
    }  
}
