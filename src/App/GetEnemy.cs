/*
 * Runs the capture sequence when enabled. A coroutine waits 2.5 s, stops the music, plays the
 * surprise sound with vibration, sets the smoke flag, clears the noise flag and shows the surprise
 * image. After 2 s it restarts the area music, opens the result view and fades the image out.
 * CloseEvent, which the result view calls, hands over to the close flow. The share handlers post a
 * message naming the captured enemy to Twitter, Facebook or LINE.
 */
using Core;
using System;
using System.Collections;
using UnityEngine;
namespace App
{
    public class GetEnemy : MonoBehaviour
    {
        [SerializeField]
        private Data.TextData textData;
        [SerializeField]
        private Data.EnemyData enemyData;
        [SerializeField]
        private Data.BonusData bonusData;
        [SerializeField]
        private Surprise surprise;
        [SerializeField]
        private GetView getView;
        [SerializeField]
        private GameObject getEnemyClose;

        private void OnEnable()
        {
            base.StartCoroutine(Get());
        }
        IEnumerator Get()
        {
            yield return new WaitForSeconds(2.5f); 
            AudioManager.Instance.bgm.Stop();
            AudioManager.Instance.se.EnemySurprise();
            VibrateManager.Instance.Vibrate(3, 0.6f); 
            Archive.Etc.SmokeEffect = true;
            this.surprise.Show();
            this.surprise.gameObject.SetActive(true);
            Archive.Enemy.NoiseEffect = false;
            yield return new WaitForSeconds(2f);
            AudioManager.Instance.bgm.MapAndArea();
            this.getView.gameObject.SetActive(true);
            // Waits for the fade coroutine to finish before hiding the image.
            yield return StartCoroutine(this.surprise.Fadeout());
            this.surprise.gameObject.SetActive(false);
            yield return new WaitForSeconds(2f);
        }

        public void CloseEvent()
        {
            // Activating the close object starts its own coroutine. Deactivating this object stops
            // any part of Get still running.
            this.getEnemyClose.SetActive(true);
            this.gameObject.SetActive(false);
        }

        public void TwitterPostEvent()
        {
            this._Post(Utility.Social.Type.Twitter);
        }

        public void FacebookPostEvent()
        {
            this._Post(Utility.Social.Type.Facebook);
        }

        public void LinePostEvent()
        {
            this._Post(Utility.Social.Type.Line);
        }

        private void _Post(App.Utility.Social.Type type)
        {
            // Nothing is posted when the archive's enemy id has no data entry.
            Data.EnemyData.Enemy enemy = Singleton<DataManager>.Instance.enemyData.EnemyList.Find((Data.EnemyData.Enemy a) => a.Id == Archive.Enemy.Id);
            if (enemy != null)
            {
                string title = string.Empty;
                string localText = string.Empty;
                string url = string.Empty;
                // Twitter and LINE each post one formatted message, while Facebook sends a title,
                // a message and a link text from the text data.
                switch (type)
                {
                    case Utility.Social.Type.Twitter:
                        localText = string.Format(this.textData.GetText("SNS_Twitter_Message"), enemy.Name);
                        App.Utility.Social.Post(type, localText);
                        break;
                    case Utility.Social.Type.Line:
                        localText = string.Format(this.textData.GetText("SNS_Line_Message"), enemy.Name);
                        App.Utility.Social.Post(type, localText);
                        break;
                    case Utility.Social.Type.Facebook:
                        title = this.textData.GetText("SNS_Facebook_Title");
                        localText = string.Format(this.textData.GetText("SNS_Facebook_Message"), enemy.Name);
                        url = this.textData.GetText("SNS_Facebook_URL");
                        App.Utility.Social.Post(title, localText, url);
                        break;
                }
            }
        }
    }
}
