/*
 * Full-screen surprise image for the captured enemy. Enabling it picks the rare or normal texture.
 * Show makes the image fully opaque, and Fadeout lowers its alpha by 0.2 every 0.1 s until it is
 * no longer above zero.
 */
using Core;
using System.Collections;
using UnityEngine;
namespace App
{
	public class Surprise : MonoBehaviour
	{
		[SerializeField]
		private Data.EnemyData enemyData;
		[SerializeField]
        private UITexture surprise;
		private void OnEnable()
        {
             Data.EnemyData.Enemy enemy = this.enemyData.EnemyList.Find((Data.EnemyData.Enemy a) => a.Id == Archive.Enemy.Id);
            if (enemy != null)
            {
                this.surprise.mainTexture = Archive.Enemy.Rare ? enemy.RareSurprise : enemy.NormalSurprise;
            }
            else
            {
                Debug.LogError("null");
            }
        }

        public void Show()
        {
            this.surprise.alpha = 1;
        }

        public IEnumerator Fadeout()
        {
            // From full alpha this takes about five steps, roughly half a second.
            while (this.surprise.alpha > 0)
            {
                yield return new WaitForSeconds(0.1f);
                this.surprise.alpha -= 0.2f;
            }
        }
    }
}
