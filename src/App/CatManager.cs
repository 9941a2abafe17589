/*
 * Drives cat spawning over time. On a frame counter it works out how many cats are owed and hands
 * that many placements to the shared AreaInfo through a coroutine. GetNum picks the count mode:
 * frozen while an enemy is active or Main is paused, one per second during the 60-second summon
 * item, and otherwise one per spawn interval of the player's level. The pause and resume hooks
 * carry a running summon across app suspension. Awake must run before the static lookups are used.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;
using System.Collections;

namespace App {
public partial class CatManager : ManagerBase<CatManager> {

    #region serialize

    [SerializeField]
    private Data.AreaData areaData;

    [SerializeField]
    private Data.CatData catData;

    #endregion

    #region params

    /// <summary>
    /// Static so GetArea and GetSpawnPoint work without an instance; set in Awake.
    /// </summary>
    private static AreaInfo areaInfo;

    private bool inUse = false;

    // 再スタートまで待つ時間：猫使うときのみ
    private long timeLeft = 0;

    // 経過時間
    private long elapsedTime = 0;

    // チェック間隔
    private int counter = 1000;

    #endregion

    #region private

    Data.CatData.SpawnInfo info {
        get {
            // Looked up on every access; it needs an entry whose level equals the player's current
            // level.
            return catData.spawnInfoList.Find(a =>
                                              a.level == Archive.Player.level);
        }
    }

    #endregion

    #region public

    public static AreaInfo.Area GetArea(int areaId) {
        return areaInfo.GetArea(areaId);
    }

    public static AreaInfo.Area.SpawnPoint GetSpawnPoint(int areaId,
                                                         int spawnPointId) {
        return areaInfo.GetSpawnPoint(areaId, spawnPointId);
    }

    #endregion

    #region MonoBehaviour

    void Awake() {
        base.Awake();

        areaInfo = new AreaInfo(areaData.AreaList);

    }

    // Use this for initialization
    void Start() {
        OnResume();
    }

    // Update is called once per frame
    void Update() {
        counter++;
        if (30 < counter) {
            // 猫呼ぶ
            counter = 0;

            var num = GetNum(true);
            SetCat(num);
            
            // 登場中の猫カウント
            var activeCatNum = 0;
            areaData.AreaList.ForEach(a => {
                // エリア該当エリア
                a.SpawnPointList.ForEach(b => {
                    // スポット該当エリア
                    if (Archive.Cat.GetActive(a.Id,
                                              b.Id)) {
                        activeCatNum++;
                    }
                });
            });
            // Uses integer halving: with totalMaxNum 7, the flag is set while three or fewer cats
            // are active.
            Archive.Cat.MaxNotif = activeCatNum <= info.totalMaxNum/2;
        }
    }

    void OnApplicationPause(bool pause) {
        if (pause) {
            OnPause();
        } else {
            OnResume();
        }
    }

    void OnApplicationQuit() {
        OnPause();
    }

    void OnPause() {
        // Records whether the summon was running. timeLeft is the unspent part of its 60 seconds,
        // so a summon started 20 seconds ago gives 40.
        inUse = Archive.Item.CatSummon;

        if (inUse) {
            timeLeft = 60 - (TimeManager.nowTime - Archive.Item.CatSummonStartTime);
        }
    }

    void OnResume() {
        if (inUse) {
            inUse = false;

            var elapsedTime = TimeManager.nowTime - TimeManager.lastTime;
            // With timeLeft 40 and 100 seconds away, diff is 60. That places 40 cats, then, at
            // interval 20, three more.
            var diff = elapsedTime - timeLeft;

            // If the away time outlasts the summon, one cat is owed per second of the remaining
            // summon, and then one per interval of the time after it.
            if (0 < diff) {
                // 再開前
                var num = (int) (timeLeft / 1);
                SetCat(num);
                // 再開後
                num = (int) (diff / info.interval);
                SetCat(num);
            } else {
                // 再開前
                diff *= -1;
                var num = (int) ((timeLeft - diff) / 1);
                SetCat(num);

                Archive.Item.CatSummonStartTime = TimeManager.nowTime + (diff - 60);
                Archive.Item.CatSummonStopTime = Archive.Item.CatSummonStartTime;
            }


        } else {
            // Passing false skips the paused branch, so a resume always counts owed cats.
            var num = GetNum(false);
            SetCat(num);
        }
        
    }

    void SetCat(int n) {
        if (0 < n) {
            // Restamps the advent start before spawning, so the next interval or per-second count
            // measures from here.
            Archive.Cat.SetAdventStartTime();
            StartCoroutine(_SetCat( n ));
        }
    }
    
    IEnumerator _SetCat(int n) {
        n = info.totalMaxNum < n ? info.totalMaxNum : n; // 丸め
        for (var i = 0; i < n; i++) {
            areaInfo.SetCat(areaData, catData,
                            info.totalMaxNum,
                            info.areaMaxNum);
            
            // Yields a frame after every fifth placement: n of 12 places 5, 5, then 2 across three
            // frames.
            if (i % 5 == 4) {
                // 負荷軽減
                yield return null;
            }
        }
    }

    int GetNum(bool pauseCheck) {
        int num = -1;
        
        if (pauseCheck && (Archive.Enemy.Active || Singleton<Main>.Instance.pause)) {
            // 戦闘中かなかよみ画面中

            if (elapsedTime == 0) {
                // 初回のみ
                elapsedTime = TimeManager.nowTime - Archive.Cat.GetAdventStartTime();
            }
            Archive.Cat.SetAdventStartTime(TimeManager.nowTime - elapsedTime);
            num = 0;
        } else if (Archive.Item.CatSummon) {
            // スキルアイテム使用中

            elapsedTime = 0;
            num = GetNumCatSummon();
        } else {
            // 通常

            elapsedTime = 0;
            num = GetNumNormal();
        }

        return num;
    }

    int GetNumCatSummon() {
        var num = -1;

        // スキルアイテム使用中
        if (Archive.Item.CatSummonStartTime + 60 > TimeManager.nowTime) {
            // スキル使用中
            num = (int) ((TimeManager.nowTime - Archive.Cat.GetAdventStartTime()) / 1);
        } else {
            // Once the summon is over, one cat is owed per summon second not reached by the last
            // recorded time: start T and last time T+45 give 15. One more is owed per interval
            // after that, so now minus last time of 100 at interval 20 adds 4.
            var lastTime = Archive.Time.GetLastTime();
            var currTime = Archive.Item.CatSummonStartTime;
            var usedTime = lastTime - currTime; // 猫使用秒数
            var unusedTime = 60 - usedTime; // 猫呼んでいない秒数

            num = (int) (unusedTime / 1);

            //スキル使用後
            var elapsedTime = TimeManager.nowTime - TimeManager.lastTime;
            var diffTimeAfterUse = elapsedTime - unusedTime;

            if (0 < diffTimeAfterUse) {
                var afterUseNum = (int) (diffTimeAfterUse / info.interval);
                num += afterUseNum;
            }

        }

        return num;
    }

    int GetNumNormal() {
        // Counts whole intervals since the advent start: 95 seconds at interval 30 gives 3.
        var num = (int) ((TimeManager.nowTime - Archive.Cat.GetAdventStartTime()) / info.interval);

        return num;
    }

    #endregion
}

}
