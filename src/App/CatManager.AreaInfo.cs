/*
 * Tracks where cats sit across the map areas and places new ones. AreaInfo mirrors the area data
 * as Area objects, each holding SpawnPoint objects with no state of their own: their active flag,
 * cat id and facing are read and written through Archive.Cat, keyed by area id and spawn point id.
 * SetCat keeps the areas unlocked at the player's level and checks the overall and per-area caps.
 * It then picks a random area with a free slot and a random free point in it, so each call places
 * at most one cat.
 */
using App.Data;
using Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App {
    public partial class CatManager : ManagerBase<CatManager> {
        public class AreaInfo {
            #region params

            /// <summary>
            /// Built once in the constructor from every data area, locked or not; level filtering
            /// happens on each SetCat call.
            /// </summary>
            List<Area> areaList;

            #endregion

            #region public class

            public class Area {
                public int id;
                public List<SpawnPoint> spawnPointList;

                public class SpawnPoint {
                    /// <summary>
                    /// Together with id, this is the key under which every property below is stored
                    /// in Archive.Cat.
                    /// </summary>
                    int areaId;
                    public int id;

                    public SpawnPoint(int areaId, int id) {
                        this.areaId = areaId;
                        this.id = id;
                    }

                    #region data

                    public void Set(List<Data.CatData.Cat> catList,
                                    List<Data.AreaData.Area> areaList) {
                        // Marks the point taken first. The candidate cats then come from the data
                        // for this exact point, found by area id and then spawn point id.
                        active = true;

                        var spawnPointData = areaList.Find(a =>
                                                           a.Id == areaId)
                        .SpawnPointList.Find(a =>
                                             a.Id == id);

                        // The random value is used as an index into this point's catIdList.
                        catId = spawnPointData.catIdList[
                            Tools.Random.Int(spawnPointData.catIdList.Count)];

                        // Reverse is true whenever the draw from Int(2) is not 0.
                        reverse = Tools.Random.Int(2) == 0 ? false : true;

                        Debug.Log("猫セット areaId: " + areaId.ToString());
                    }

                    public void Unset() {
                        // Clears all three stored values, so the point counts as empty in
                        // EmptySpawnPointList again.
                        active = false;
                        catId = 0;
                        reverse = false;
                    }

                    public int catId {
                        get {
                            return Archive.Cat.GetId(areaId, id);
                        }
                        private set {
                            Archive.Cat.SetId(areaId, id, value);
                        }
                    }

                    public bool active {
                        get {
                            return Archive.Cat.GetActive(areaId, id);
                        }
                        private set {
                            Archive.Cat.SetActive(areaId, id, value);
                        }
                    }

                    public bool reverse {
                        get {
                            return Archive.Cat.GetReverse(areaId, id);
                        }
                        private set {
                            Archive.Cat.SetReverse(areaId, id, value);
                        }
                    }

                    #endregion
                }

                public Area(int id, List<Data.AreaData.Area.SpawnPoint> spawnPointList) {
                    this.id = id;

                    this.spawnPointList = new List<SpawnPoint>();
                    // Creates one SpawnPoint per data point, in data order, each given this area's
                    // id.
                    spawnPointList.ForEach(a => {
                        this.spawnPointList.Add(new SpawnPoint(this.id, a.Id));
                    });
                }

                /// <summary>
                /// 空きスポットからランダムで取得
                /// </summary>
                public SpawnPoint GetRandomSpawnPoint() {
                    // The empty list is rebuilt on both reads, and nothing changes between them,
                    // so the count matches the list being indexed.
                    return EmptySpawnPointList[Tools.Random.Int(EmptySpawnPointList.Count)];
                }

                public List<SpawnPoint> EmptySpawnPointList {
                    get {
                        // Recomputed on each access from the stored active flags, so it reflects
                        // Set and Unset at once.
                        return spawnPointList.FindAll(a => !a.active);
                    }
                }
            }

            #endregion

            #region public

            public AreaInfo(List<Data.AreaData.Area> dataAreaList) {
                areaList = new List<Area>();

                dataAreaList.ForEach(a => {
                    areaList.Add(new Area(a.Id, a.SpawnPointList));
                });
            }

            /// <summary>
            /// レベルから登場中のエリアが取得可能な Data を取得
            /// </summary>
            List<Data.AreaData.Area> ActiveAreaDataList(List<Data.AreaData.Area>
                                                        dataAreaList) {
                var activeAreaDataList = new List<Data.AreaData.Area>();
                dataAreaList.ForEach(a => {
                    // An area is unlocked once its Level is at or below the player's level: at
                    // player level 3, areas of Level 1 and 3 pass and Level 4 does not.
                    if (a.Level <= Archive.Player.level) {
                        activeAreaDataList.Add(a);
                    }
                });
                return activeAreaDataList;
            }

            /// <summary>
            /// 登場中のエリアを取得可能なエリアインスタンスを生成
            /// </summary>
            List<Area> ActiveAreaList(List<Data.AreaData.Area> dataAreaList) {
                // Returns the instances already built in the constructor, matched by id and kept
                // in areaList order; no new objects are created.
                return areaList.FindAll(a =>
                                        {
                    return dataAreaList.Find(b =>
                                             a.id == b.Id) != null;
                });
            }

            /// 最大出現数チェック
            bool CheckTotalCatNum(List<Area> areaList, int totalMaxNum) {
                // Only cats in the areas passed in are counted, so SetCat counts cats in unlocked
                // areas only.
                var totalCatNum = 0;
                areaList.ForEach(a => {
                    a.spawnPointList.ForEach(b => {
                        if (b.active) {
                            totalCatNum++;
                        }
                    });
                });
                // True only while strictly fewer cats are active than the cap: with totalMaxNum
                // 10, ten active cats give false and SetCat places nothing.
                return totalMaxNum > totalCatNum;
            }

            /// <summary>
            /// エリアに登場する猫を決める
            /// </summary>
            /// <param name="areaMaxNum">エリアに現れる最大の猫数</param>
            /// <param name="totalMaxNum">全体に現れる最大の猫数</param>
            public void SetCat(Data.AreaData areaData, Data.CatData catData,
                               int totalMaxNum,
                               int areaMaxNum) {
                // 登場中のエリアを取得可能なエリアインスタンスを生成
                var activeAreaList = ActiveAreaList(ActiveAreaDataList(areaData.AreaList));

                // 全体最大出現数チェック
                if (!CheckTotalCatNum(activeAreaList, totalMaxNum)) {
                    return;
                }

                // エリア最大出現数チェック
                // エリア登場猫絞り込み
                var validAreaList = activeAreaList.FindAll(a =>
                                                           a.spawnPointList.FindAll(b =>
                                                                                    b.active).Count < areaMaxNum);
                if (validAreaList.Count == 0) {
                    return;
                }

                // エリア登場猫絞り込みに対して、さらに空きのあるもののみに絞り込む
                var validEmptyAreaList = validAreaList.FindAll(a =>
                                                               a.spawnPointList.FindAll(b =>
                                                                                        !b.active).Count > 0);
                if (validEmptyAreaList.Count == 0) {
                    return;
                }

                // Area 決定
                var targetArea = validEmptyAreaList[Tools.Random.Int( validEmptyAreaList.Count )];

                // SpawnPoint: 空きからランダムに決める
                var targetSpawnPoint = targetArea.GetRandomSpawnPoint();

                // 猫決める
                targetSpawnPoint.Set(catData.catList, areaData.AreaList);
            }

            public Area GetArea(int areaId) {
                // Returns null for an id not in areaList, as List.Find does.
                return areaList.Find(a => a.id == areaId);
            }

            public Area.SpawnPoint GetSpawnPoint(int areaId, int spawnPointId) {
                // Returns null when the area has no spawn point with that id.
                return GetArea(areaId).spawnPointList.Find(a =>
                                                           a.id == spawnPointId);
            }

            #endregion
        }
    }
}
