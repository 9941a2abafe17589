/*
 * Runs a 60-second cat summon effect that halts while an enemy is active or the game is paused,
 * then resumes where it left off.
 */
using UnityEngine;
using App.Window;

namespace App {
	public class ItemManager : ManagerBase<ItemManager> {

		private void Update() {
			if(Archive.Item.CatSummon) {
				if(Archive.Item.CatSummonStartTime == Archive.Item.CatSummonStopTime) {
					if(Archive.Enemy.Active || Core.Singleton<Main>.Instance.pause) {
						//ポーズ処理
						Archive.Item.CatSummonStopTime = TimeManager.nowTime;
					}
					else if(Archive.Item.CatSummonStartTime + 60L < TimeManager.nowTime) {
						//規定時間以上たったら効果終了
						Archive.Item.CatSummon = false;
					}
				}
				else if(!Archive.Enemy.Active && !Core.Singleton<Main>.Instance.pause) {
					//再開処理
					long time = TimeManager.nowTime - Archive.Item.CatSummonStopTime;
					// Equal start and stop times mean the timer is running; after a stop at 1020
					// and a resume at 1050, start moves from 1000 to 1030, so the effect ends past
					// 1090.
					Archive.Item.CatSummonStartTime += time;
					Archive.Item.CatSummonStopTime = Archive.Item.CatSummonStartTime;
				}
			}
		}
	}
}
