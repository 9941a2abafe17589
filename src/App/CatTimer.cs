/*
 * Shows a countdown label and icon while the cat summon is on, no enemy is active and the game is
 * not paused, and hides both otherwise.
 */
using App.Archive;
using Core;
using UnityEngine;

namespace App
{
    public class CatTimer : MonoBehaviour
    {
        [SerializeField]
        private UILabel timerLabel;

        [SerializeField]
        private GameObject icon;

        private string text = "{0:D2}:{1:D2}";
        
        private void Update()
        {
            if (Archive.Item.CatSummon && !Archive.Enemy.Active && !Singleton<Main>.Instance.pause)
            {
                this.timerLabel.enabled = true;

                // Seconds left of 60 counted from the start time. For example, a start at 1000 and
                // a current time of 1015 gives 45, shown as 00:45. Below zero the label shows
                // 00:00.
                int time = (int)(Archive.Item.CatSummonStartTime + 60 - TimeManager.nowTime);

                this.timerLabel.text =
                    (time < 0) ?
                    string.Format(this.text, 0, 0) :
                    string.Format(this.text, time / 60, time % 60);

                this.icon.SetActive(true);
            }
            else
            {
                this.timerLabel.enabled = false;

                this.icon.SetActive(false);
            }
        }
    }
}
