/*
 * Runs a timed draw each frame while an enemy is out and no hint is active. On a win it marks the
 * hint active, places it in a random unlocked area other than the enemy's, and rolls whether it is
 * bad from a per-level chance. SetHint then flags a set of areas as viewable, always including the
 * enemy's own area. ClearHint drops those flags along with the hint's active and use state, all of
 * which live in Archive.Hint, Archive.Enemy and Archive.Player.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using App.Data;

namespace App {
	public class HintManager : ManagerBase<HintManager> {
		[SerializeField]
		private HintData hintData;
		[SerializeField]
		private EnemyData enemyData;
		[SerializeField]
		private AreaData areaData;

		private void Update() {
			Lottery();
		}

		private void Lottery() {
			// The draw counter restarts from zero whenever a hint is already out or no enemy is
			// active, so each enemy appearance begins a fresh series of draws.
			if(Archive.Hint.Active || !Archive.Enemy.Active) {
				Archive.Hint.LotteryNum = 0;
				return;
			}

			EnemyData.Enemy enemyTable = enemyData.EnemyList.Find(a => a.Id == Archive.Enemy.Id);
			// Both times are whole seconds; elapsedTime counts up from the enemy's arrival when
			// EscapeTime is arrival plus AdventTime.
			int escapeTime = (int)(Archive.Enemy.EscapeTime - TimeManager.nowTime);
			int elapsedTime = enemyTable.AdventTime - escapeTime;
			// Draws happen at thirds of AdventTime: with AdventTime 300 the first draw fires once
			// elapsedTime reaches 1, the second at 101 and the third at 201.
			int targetTime = enemyTable.AdventTime / 3 * Archive.Hint.LotteryNum;
			if(elapsedTime < targetTime + 1) {
				return;
			}

			Archive.Hint.LotteryNum++;

			// The chance grows 25 per draw and gains 25 each for health under half of maxHealth
			// and for a failed previous encounter, so the third draw with both bonuses reaches
			// 125.
			int probability = 25 * Archive.Hint.LotteryNum;
			if(Archive.Player.health < Archive.Player.maxHealth / 2) {
				probability += 25;
			}
			if(Archive.Enemy.PreviousFailed) {
				probability += 25;
			}

			int rand = Core.Tools.Random.Int(100);
			Debug.Log("噂婆抽選");
			Debug.Log("当選確率" + probability);
			Debug.Log(rand);
			if(rand >= probability) {
				Debug.Log("落選");
				return;
			}

			Archive.Hint.Active = true;
			Archive.Hint.LotteryNum = 0;

			// Candidates are areas unlocked at the player's level, excluding the area the enemy is
			// in.
			List<AreaData.Area> areaList = areaData.AreaList.FindAll(
				a => a.Level <= Archive.Player.level &&
				a.Id != Archive.Enemy.AreaId);
			Archive.Hint.AreaId = areaList[Core.Tools.Random.Int(areaList.Count)].Id;

			int badRand = Core.Tools.Random.Int(100);
			int badProbability = hintData.badHint.Find(a => a.Level == Archive.Player.level).probability;
			Archive.Hint.Bad = badRand < badProbability;
			Debug.Log(string.Format("噂婆出現 エリア: {0}, 怒ってる? {1}", Archive.Hint.AreaId, Archive.Hint.Bad));
		}

		/// <summary>
		/// The per-level range row gives how many areas to reveal; the enemy's area is always
		/// first, and the other num - 1 are distinct picks from the unlocked areas, redrawn on
		/// repeats.
		/// </summary>
		public void SetHint() {
			int num = hintData.range.Find(a => a.level == Archive.Player.level).num;
			List<int> areaIdList = new List<int>();
			areaIdList.Add(Archive.Enemy.AreaId);

			if(num > 1) {
				List<AreaData.Area> areaList = areaData.AreaList.FindAll(
					a => a.Level <= Archive.Player.level &&
					a.Id != Archive.Enemy.AreaId);

				List<int> rndList = new List<int>();
				int areaNum = areaList.Count;
				for(int i = 0; i < num - 1; i++) {
					int rand;
					while(true) {
						rand = Core.Tools.Random.Int(areaNum);
						if(!rndList.Contains(rand)) {
							rndList.Add(rand);
							break;
						}
					}
				}

				rndList.ForEach(a => areaIdList.Add(areaList[a].Id));
			}

			// Clearing first drops the view and viewWas flags of every area before the new set is
			// marked.
			ClearViewArea();
			areaIdList.ForEach(a => Archive.Hint.SetViewArea(a, true));
		}

		public void ClearViewArea() {
			areaData.AreaList.ForEach(a => {
				Archive.Hint.SetViewArea(a.Id, false);
				Archive.Hint.SetViewWasArea(a.Id, false);
			});
		}

		public void ClearHint() {
			ClearViewArea();
			Archive.Hint.Active = false;
			Archive.Hint.Use = false;
		}
	}
}
