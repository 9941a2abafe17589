/*
 * Each unpaused frame with an active enemy, writes the remaining seconds to the label and plays a
 * countdown sound in the last five seconds; otherwise the label is hidden.
 */
using App.Archive;
using Core;
using UnityEngine;

namespace App
{
    /// <summary>
    /// Shows the time until the active enemy escapes as mm:ss.
    /// </summary>
    public class EnemyTimer : MonoBehaviour
    {
        [SerializeField]
        private UILabel timerLabel;

        private int beforeTime;

        private string text = "{0:D2}:{1:D2}";
        
        private void Update()
        {
            if (Archive.Enemy.Active && !Singleton<Main>.Instance.pause)
            {
                this.timerLabel.enabled = true;

                // The cast truncates toward zero: 65.7 seconds becomes 65, shown as 01:05.
                int time = (int)(Archive.Enemy.EscapeTime - TimeManager.nowTime);

                this.timerLabel.text =
                    (time < 0) ?
                    string.Format(this.text, 0, 0) :
                    string.Format(this.text, time / 60, time % 60);
                
                // サウンド
                if (0 <= time && time <= 5 && time != this.beforeTime)
                {
                    // Plays once per whole-second value from 5 down to 0, since beforeTime holds
                    // the last value sounded.
                    Singleton<AudioManager>.Instance.se.EnemyCountdown();

                    this.beforeTime = time;
                }
            }
            else
            {
                this.timerLabel.enabled = false;
            }
        }
    }
}
