/*
 * Shows one numbered rumor line for an enemy. The message text appears only once that enemy's
 * capture count reaches the count the rumor table sets for that number. Otherwise the line shows
 * the number with a row of question marks. The text is white when the enemy was captured as rare
 * and black otherwise.
 */
using Core;
using UnityEngine;
namespace App
{
	public class AlbumInfoRumor : MonoBehaviour
	{
		[SerializeField]
		private UILabel msgLabel;

        public void Set(int enemyId, int number)
        {
            Data.EnemyData enemyData = Singleton<DataManager>.Instance.enemyData;
            bool open = OpenCheck(number, enemyId, enemyData);
            string msg = GetMessage(number, enemyId, enemyData, open);
            msgLabel.text = msg; 
            SetColor(Archive.Enemy.GetCaptureRare(enemyId));
        }

        public void SetColor(bool rare)
        {
            msgLabel.color = rare ? Color.white : Color.black;
        }
        
        private bool OpenCheck(int number, int enemyId, Data.EnemyData enemyData)
        {
            bool open = false;
            // Looks up the unlock rule by rumor number. If there is no rule, it logs an error and
            // the rumor stays closed.
            Data.EnemyData.Rumor rumor = enemyData.rumor.Find(a => a.number == number);
            if (rumor != null)
            {
                // For example, a rumor that opens at 3 captures stays hidden after 2 captures and
                // opens at the third.
                if (rumor.openCapNum <= Archive.Enemy.GetCaptureNum(enemyId))
                {
                    open = true;
                }
                else
                {
                    open = false;
                }
            }
            else
            {
                Debug.LogError("null");
            }
            return open;
        }

        private string GetMessage(int number, int enemyId, Data.EnemyData enemyData, bool open)
		{
            string localText = string.Empty;
            if (open)
            {
                // If the enemy or its rumor text is missing, localText stays empty and the
                // placeholder below is used.
                Data.EnemyData.Enemy enemy = enemyData.EnemyList.Find(a => a.Id == enemyId);
                if (enemy != null)
                {
                    Data.EnemyData.Enemy.Rumor rumor = enemy.rumorList.Find(a => a.number == number);
                    if (rumor != null)
                    {
                        localText = string.Format("{0}：{1}", number, rumor.message);
                    }
                }
			}
            // This catches both closed rumors and open ones with no text found.
            if (localText == string.Empty)
            {
                localText = string.Format("{0}：{1}", number, "？？？？？？？？？？？？？？？");
            }
            return localText;
        }
	}
}
