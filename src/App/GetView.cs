/*
 * Capture result panel. When enabled, it shows the captured enemy's rare or normal picture and a
 * label with its name. A click hides the panel and passes control back to GetEnemy.CloseEvent.
 */
using Core;
using UnityEngine;
namespace App
{
	public class GetView : MonoBehaviour
	{
		[SerializeField]
		private Data.EnemyData enemyData;
        [SerializeField]
        private Data.TextData textData;
        [SerializeField]
        private GetEnemy getEnemy;
		[SerializeField]
		private UITexture album;
		[SerializeField]
		private UILabel label;
		private void OnEnable()
        {
             Data.EnemyData.Enemy enemy = this.enemyData.EnemyList.Find((Data.EnemyData.Enemy a) => a.Id == Archive.Enemy.Id);
            if (enemy != null)
            {
                this.album.mainTexture = Archive.Enemy.Rare ? enemy.RarePicture : enemy.NormalPicture;
                this.label.text = string.Format(textData.GetText("GetEnemy_Label"), enemy.Name);
            }
        }

        private void OnClick()
        {
            // GetEnemy.CloseEvent then also deactivates GetEnemy and starts the close flow.
            this.gameObject.SetActive(false);
            this.getEnemy.CloseEvent();
        }
    }
}
