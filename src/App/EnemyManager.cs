/*
 * Runs the urban-legend encounter loop every frame, keeping all battle state in Archive.Enemy so
 * that it outlives this component. Update first draws a possible encounter once enough cats have
 * been cut: a table-driven chance, a weighted group, a candidate list that grows one ID past the
 * highest seen, and removal of banned IDs. CreateEnemy then fixes the deadline, area, rare flag,
 * simultaneous count and ban counters, and Escape or Get later ends the battle. While a battle
 * runs, a pause or zero hearts freezes the deadline. A timeout or zero hearts opens chains of
 * yes/no message windows that spend cans to extend or heal. The two open-window flags keep each
 * chain from being reopened until it finishes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    public class EnemyManager : ManagerBase<EnemyManager>
    {
        /// <summary>
        /// Areas are looked up by ID, and only areas whose Level is at or below the player's level
        /// count as available.
        /// </summary>
        [SerializeField]
        private Data.AreaData areaData;

        /// <summary>
        /// Source of every encounter table used here: enemies, per-level cat thresholds, draw odds,
        /// priority-area odds, rumor entries, multiple-appearance tables and rareAdventNum.
        /// </summary>
        [SerializeField]
        private Data.EnemyData enemyData;

        /// <summary>
        /// Message keys for the yes/no windows of the timeout and recovery chains.
        /// </summary>
        [SerializeField]
        private Data.TextData textData;

        /// <summary>
        /// Get reads its fish reward from the entry of kind Enemy.
        /// </summary>
        [SerializeField]
        private Data.BonusData bonusData;

        /// <summary>
        /// Trace of each step of the draw, so a miss can be followed through group, candidates and
        /// bans.
        /// </summary>
        [SerializeField]
        private Utility.DebugLog debugLog;

        /// <summary>
        /// Snapshot of the time left before escape, taken on the first frozen frame; 0 means no
        /// snapshot is held.
        /// </summary>
        private long escapeTimeLeft; // 逃亡までの猶予
        /// <summary>
        /// True from the moment the timeout chain opens until one of its branches ends it;
        /// ReturnTimeCheck does nothing while it is set.
        /// </summary>
        private bool openReturnTimeWindow;
        /// <summary>
        /// Same guard for the zero-heart recovery chain, checked by PlayerRecoveryCheck.
        /// </summary>
        private bool openPlayerRecoveryWindow;

        private void Start()
        {
            // With no battle active, the saved noise flag is cleared so the effect does not show
            // on load.
            if(!Archive.Enemy.Active)
            {
                Archive.Enemy.NoiseEffect = false;
            }
        }

        // 毎フレーム
        private void Update()
        {
            // PlayerHealthCheck runs last, so the time-out test earlier in a frame sees EscapeTime
            // as it was pinned on the previous frame.
            Lottery();
            PlayerRecoveryCheck();
            ReturnTimeCheck();
            AdventTV();
            PlayerHealthCheck();
        }

        // ハートが0かポーズ中の間は、バトルの残り時間を止める
        private void PlayerHealthCheck()
        {
            // Each frozen frame pushes the deadline forward to keep the remaining time fixed.
            // Example: EscapeTime 1000 and now 900 when hearts hit zero gives escapeTimeLeft 100;
            // at now 950 EscapeTime becomes 1050, still 100 ahead.
            if (Archive.Enemy.Active && (Archive.Player.health == 0 || Main.Instance.pause))
            {
                if (escapeTimeLeft == 0)
                {
                    // Taken only on the first frozen frame; later frames reuse it.
                    escapeTimeLeft = Archive.Enemy.EscapeTime - TimeManager.nowTime;
                }

                Archive.Enemy.EscapeTime = TimeManager.nowTime + escapeTimeLeft;
            }
            else
            {
                // Cleared as soon as neither condition holds, so the next freeze takes a fresh
                // snapshot and the timer runs normally again.
                escapeTimeLeft = 0;
            }
        }

        // テレビで都市伝説を見つけたときの処理
        private void AdventTV()
        {
            // -1 means no TV notice is pending.
            if (Archive.Notify.EnemyAdventId == -1)
            {
                return;
            }

            Debug.Log("AdventTV");

            // A notice that arrives during an active battle is dropped, because the ID is reset
            // below either way.
            if (!Archive.Enemy.Active)
            {
                var enemy = enemyData.EnemyList.Find(a => a.Id == Archive.Notify.EnemyAdventId);
                Debug.Log("Archive.Notify.EnemyAdventId" + Archive.Notify.EnemyAdventId);

                if (enemy != null)
                {
					Debug.Log("EnemyElapsedTime" + Archive.Notify.EnemyElapsedTime);
					// Only spawns if less time has passed since the notice than the enemy's
					// AdventTime. This path does not check ban counts.
					if (Archive.Notify.EnemyElapsedTime < enemy.AdventTime)
                    {
                        CreateEnemy(enemy);
                        // CreateEnemy set EscapeTime to now + AdventTime; these two lines turn it
                        // into now + AdventTime - elapsed + 300. Example: AdventTime 600 and
                        // elapsed 200 give now + 700.
                        Archive.Enemy.EscapeTime -= Archive.Notify.EnemyElapsedTime;
                        Archive.Enemy.EscapeTime += 300;
                    }
                }else
                {
                    Debug.Log("enemy == null");
                }
            }

            // Consumed once, whether or not an enemy was created.
            Archive.Notify.EnemyAdventId = -1;
        }

        #region 抽選

        // 抽選
        private void Lottery()
        {
            // 都市伝説発生中は抽選いらないので抜ける
            if (Archive.Enemy.Active)
            {
                return;
            }

            // 猫を切ったときに抽選をするように設定していないなら抜ける
            if (!Archive.Enemy.Lottery)
            {
                return;
            }

            //　ポーズ中なら抜ける
            if (Main.Instance.pause)
            {
                return;
            }

            // レベルから必要猫数情報を取得
            var advent = enemyData.AdventList.Find(a => a.Level == Archive.Player.level);

            // 必要猫数より切った猫の数が少ないなら抜ける
            if (Archive.Enemy.AdventCatNum < advent.catNum)
            {
                // advent comes from the row whose Level equals the player's level; its catNum is
                // the cut-cat count needed before a draw.
                return;
            }

            // 出たければ出るがいいさ！
            Archive.Enemy.AdventCatNum = 0;

            // The cat counter was reset before the roll, so a miss still needs another full catNum
            // of cuts before the next draw.
            debugLog.Add("敵を出すか抽選で決める.");

            // 抽選
            int number;
            Data.EnemyData.Lottery.Advent lottery;
            {
                // Counts draws since the last CreateEnemy, which resets it to 0; it picks the row
                // of the odds table.
                Archive.Enemy.LotteryNum++; // 抽選回数をインクリメント

                debugLog.Add("抽選 " + Archive.Enemy.LotteryNum + " 回目.");

                // どれに当たるか、乱数生成
                number = Core.Tools.Random.Int(0, 100);

                debugLog.Add("Random: " + number);

                // 抽選回数の最大数を取得
                var lotteryNumMax = 0;

                // lotteryNumMax is the largest Num in the table. Draws past it reuse that row:
                // with rows 1 to 5, the sixth draw uses row 5.
                enemyData.lottery.AdventList.ForEach(a =>
                {
                    lotteryNumMax = Mathf.Max(lotteryNumMax, a.Num);
                });

                // 抽選回数がリストの数を超えていた場合は最後の項目を使用する
                // 超えていないときは該当のリスト項目を使用する
                lottery =
                    Archive.Enemy.LotteryNum > lotteryNumMax ?
                        enemyData.lottery.AdventList.Find(a => a.Num == lotteryNumMax) :
                        enemyData.lottery.AdventList.Find(a => a.Num == Archive.Enemy.LotteryNum)
                    ;
            }

            // A hit happens only when the roll is below Probability: with 30, a roll of 29 hits
            // and 30 misses.
            var probability = lottery.Probability;

            debugLog.Add(probability + " 以下なら当選.");

            // 出る確率より乱数生成した値の方が大きければ，敵は出ずに抜ける
            if (probability <= number)
            {
                return;
            }

            debugLog.Add("グループを抽選で決める.");

            // グループ, グループ抽選
            var groupId = 0;
            // Running total of group probabilities, used as cumulative thresholds.
            var tmp_p = 0;

            var number_g = Core.Tools.Random.Int(100);

            debugLog.Add("Random: " + number_g);
            {
                var tmp = string.Empty;
                advent.GroupList.ForEach(a => tmp += a.Id + ", ");
                debugLog.Add("抽選対象のグループリスト ID: " + tmp);
            }

            // Picks the first group whose running total is above the roll. Example: weights 50,
            // 30, 20 give thresholds 50, 80, 100, and a roll of 65 picks the second group. If no
            // total passes the roll, groupId stays 0.
            foreach (var a in advent.GroupList)
            {
                tmp_p += a.Probability;

                debugLog.Add("グループID: " + a.Id + ", " + tmp_p + " 以下なら当選.");

                if (tmp_p <= number_g)
                {
                    continue;
                }

                groupId = a.Id;
                break;
            }

            debugLog.Add("出すグループ: " + groupId);

            // 本番

            debugLog.Add("出す敵リストの生成.");

            // 新しく出す敵リストを生成
            List<Data.EnemyData.Enemy> newEnemyList;
            {
                // The group ID is matched against each enemy's Level field.
                var groupEnemyList = enemyData.EnemyList.FindAll(a => a.Level == groupId);
                {
                    var __tmp = string.Empty;
                    groupEnemyList.ForEach(a => __tmp += a.Id + ", ");
                    debugLog.Add("指定したグループの敵リスト ID: " + __tmp);
                }

                // GetAdvent is true for IDs that CreateEnemy has marked as appeared.
                var appearedEnemyList = groupEnemyList.FindAll(a => Archive.Enemy.GetAdvent(a.Id));
                {
                    var __tmp = string.Empty;
                    appearedEnemyList.ForEach(a => __tmp += a.Id + ", ");
                    debugLog.Add("出現済みの敵リスト ID: " + __tmp);
                }

                // In an untouched group only the lowest-ID enemy can come out, so a group opens
                // from its first ID.
                if (appearedEnemyList.Count == 0)
                {
                    // 指定グループで出現した都市伝説がいないので，
                    // グループの中から最もIDの低い都市伝説を対象として乱数を行う
                    debugLog.Add("出現した敵がいないグループ.");
                    debugLog.Add("最もIDの小さい敵を登録.");

                    Data.EnemyData.Enemy enemy = null;
                    // A running minimum by Id: it takes the first element, then swaps in any lower
                    // Id.
                    groupEnemyList.ForEach(a =>
                    {
                        enemy = enemy ?? a;
                        enemy = enemy.Id > a.Id ? a : enemy;
                    });

                    newEnemyList = new List<Data.EnemyData.Enemy> { enemy };
                }
                else
                {
                    // 指定グループで出現した都市伝説がいるので，
                    // 出現した都市伝説の最大IDの次のIDまでの都市伝説を出現候補に入れる
                    debugLog.Add("出現した敵がいるグループ.");
                    debugLog.Add("出現した敵のID+1までの敵を登録.");

                    // id ends as the highest Id that has appeared in the group.
                    var id = 0;
                    appearedEnemyList.ForEach(a =>
                    {
                        id = id < a.Id ? a.Id : id;
                    });

                    // Candidates are every group enemy up to one past the highest seen. Example:
                    // seen IDs 3 and 5 give all group enemies with Id up to 6.
                    newEnemyList = new List<Data.EnemyData.Enemy>(groupEnemyList.FindAll(a => a.Id <= id + 1));
                }
            }

            {
                var tmp = string.Empty;
                newEnemyList.ForEach(a => tmp += a.Id + ", ");
                debugLog.Add("出す敵リスト(仮) ID: " + tmp);
            }

            {
                // 出現禁止になっている敵のIDリストを生成
                var idList = GetEnemyBanIdList();

                {
                    var tmp = string.Empty;
                    idList.ForEach(a => tmp += a + ", ");
                    debugLog.Add("出現禁止の敵リスト ID: " + tmp);
                }

                // Banned IDs are those whose ban count is above zero; CreateEnemy sets and lowers
                // these counts.
                debugLog.Add("出現禁止の敵をリストから外す.");

                // 出す敵リストから出現禁止の敵を削除
                newEnemyList.RemoveAll(a => idList.Exists(b => b == a.Id));
            }

            {
                var tmp = string.Empty;
                newEnemyList.ForEach(a => tmp += a.Id + ", ");
                debugLog.Add("出す敵リスト ID: " + tmp);
            }

            // 抽選に一人も出てこなかった場合は終了
            if (newEnemyList.Count == 0)
            {
                // Even with no candidate, the cat counter and draw count were already changed
                // above.
                Debug.LogWarning("出現条件に合う敵がいない.\nおそらく出現禁止中.");
                return;
            }

            // 敵の個数を求める
            var enemyCount = newEnemyList.Count;

            // 乱数生成
            var number_e = Core.Tools.Random.Int(enemyCount);

            // Each remaining candidate has the same chance, chosen by the index from
            // Random.Int(enemyCount).
            var one_enemy = newEnemyList[number_e];
            debugLog.Add("出す敵 ID: " + one_enemy.Id);

            CreateEnemy(one_enemy);
        }

        #endregion

        #region 引数で指定したIDから都市伝説を生成する
        /// <summary>
        /// Starts a battle with the given enemy. Lottery and AdventTV call it, and it is public.
        /// </summary>
        public void CreateEnemy(Data.EnemyData.Enemy enemy)
        {
            // 都市伝説アクティブ確認
            if (Archive.Enemy.Active)
            {
                // A second call during a battle changes nothing.
                return;
            }

            // Turning Lottery off stops further draws until Escape or Get turns it back on.
            Archive.Enemy.Lottery = false;
            Archive.Enemy.Active = true;
            Archive.Enemy.LotteryNum = 0;
            Archive.Enemy.CatNum = 0;
            // Deadline that timeOut and PlayerHealthCheck work against.
            Archive.Enemy.EscapeTime = TimeManager.nowTime + enemy.AdventTime;
            Archive.Enemy.PreviousFailed = false;
            Archive.Enemy.NoiseEffect = true;
            Archive.Enemy.Health = enemy.Health;
            Archive.Enemy.Found = false;

            // Marks the enemy as appeared, which lets Lottery add the next ID of its group to the
            // candidates.
            Archive.Enemy.SetAdvent(enemy.Id, true);

            Archive.Enemy.Id = enemy.Id;

            debugLog.Add("ID登録: " + Archive.Enemy.Id);

            // Null when the priority area is missing or still above the player's level.
            var area = GetActiveArea(enemy.PriorityArea.id);

            // Only listed areas that are already available are kept.
            var areaList = new List<Data.AreaData.Area>();
            enemy.AreaList.ForEach(a =>
            {
                var tmp = GetActiveArea(a.id);
                if (tmp != null)
                {
                    areaList.Add(tmp);
                }
            });


            // 確立エリア決定
            Archive.Enemy.AreaId = -1;
            if (area != null)
            {
                var number = Core.Tools.Random.Int(0, 100);
                // The odds row is keyed by the available listed areas plus the priority area.
                // Example: two available areas select the row with areaNum 3.
                var probability = enemyData.lottery.priority.Find(
                        a => a.areaNum == (areaList.Count + 1)
                ).probability;

                if (probability > number)
                {
                    Archive.Enemy.AreaId = area.Id;
                }
            }

            // 抽選で当たらなかった場合は，出現エリアリストからランダムで出現する
            // 出現エリアリストがなかったときは，全てのエリアの中からランダムで出現する
            if (Archive.Enemy.AreaId == -1)
            {
                // When the priority roll fails or there is no priority area, a listed area is
                // used. With none available, any available area is used.
                if (areaList.Count > 0)
                {
                    Archive.Enemy.AreaId = areaList[Core.Tools.Random.Int(areaList.Count)].Id;
                }
                else
                {
                    var a = GetActiveAreaList();
                    Archive.Enemy.AreaId = a[Core.Tools.Random.Int(a.Count)].Id;
                }
            }

            debugLog.Add("エリアID登録: " + Archive.Enemy.AreaId);

            // レア処理
            if (Archive.Enemy.GetCaptureNum(enemy.Id) >= enemyData.rareAdventNum)
            {
                // Once an enemy has been captured rareAdventNum times or more, each appearance has
                // an even chance to be rare.
                Archive.Enemy.Rare = Core.Tools.Random.Bool();
            }
            else
            {
                // Below that count it is never rare.
                Archive.Enemy.Rare = false;
            }

            debugLog.Add("レア登録: " + Archive.Enemy.Rare);

            // 同時出現数
            Archive.Enemy.AdventNum = 1;
            // A first encounter always has one enemy; only enemies captured before can appear
            // several at once.
            if (Archive.Enemy.GetCaptureNum(enemy.Id) >= 1)
            {
                // 攻略度によるリストの取得
                var capNum = Archive.Enemy.GetCaptureNum(enemy.Id);
                int rumorNum = 0;

                // rumorNum counts the rumor entries already opened at this capture count.
                enemyData.rumor.ForEach(rumor =>
                {
                    if (rumor.openCapNum <= capNum)
                    {
                        rumorNum++;
                    }
                });

                // Selects the multiple-appearance table for that rumor count.
                var multiple = enemyData.multipleList.Find(a => a.captureNum == rumorNum);

                // 該当するものがなかったら一番高いものを使う
                if (multiple == null)
                {
                    // With no exact match, the row with the highest captureNum is used.
                    enemyData.multipleList.ForEach(a =>
                    {
                        multiple = (multiple == null) ? a : (multiple.captureNum < a.captureNum) ? a : multiple;
                    });
                }

                int tmp = 0;
                var number = Core.Tools.Random.Int(100);
                // Same cumulative walk as the group draw. If no total passes the roll, AdventNum
                // stays 1.
                foreach (var a in multiple.lotteryList)
                {
                    tmp += a.probability;

                    if (tmp <= number)
                    {
                        continue;
                    }

                    Archive.Enemy.AdventNum = a.adventNum;
                    break;
                }
            }

            debugLog.Add("都市伝説数: " + Archive.Enemy.AdventNum);

            // 都市伝説出現禁止
            var count = Mathf.FloorToInt(enemyData.EnemyList.FindAll(a => a.Level <= Archive.Player.level).Count / 3f);
            // The ban count is a third of the enemies at or below the player's level, rounded
            // down. Example: 10 such enemies give 3.
            Archive.Enemy.SetBanCount(enemy.Id, count);

            debugLog.Add("banカウント登録: " + count);

            var banEnemyList = new List<Data.EnemyData.Enemy>(enemyData.EnemyList);

            // The new enemy is removed by reference, since it came from this same list. Every
            // other enemy's count then drops by one. An enemy banned with 3 can be drawn again
            // after three other enemies have appeared; counts may go below zero, which still
            // counts as not banned.
            banEnemyList.Remove(enemy);
            banEnemyList.ForEach(a =>
            {
                var tmp = Archive.Enemy.GetBanCount(a.Id);
                Archive.Enemy.SetBanCount(a.Id, tmp - 1);
            });
        }
        #endregion

        /// <summary>
        /// Returns null both for an unknown ID and for an area above the player's level.
        /// </summary>
        private Data.AreaData.Area GetActiveArea(int areaId)
        {
            var area = areaData.AreaList.Find(a => a.Id == areaId);
            return (area != null && area.Level <= Archive.Player.level) ? area : null;
        }

        /// <summary>
        /// Every area the player's level has reached.
        /// </summary>
        private List<Data.AreaData.Area> GetActiveAreaList()
        {
            return areaData.AreaList.FindAll(a => a.Level <= Archive.Player.level);
        }

        /// <summary>
        /// IDs with a ban count above zero, which Lottery removes from its candidates.
        /// </summary>
        private List<int> GetEnemyBanIdList()
        {
            var banIdList = new List<int>();
            enemyData.EnemyList.ForEach(a =>
            {
                if (Archive.Enemy.GetBanCount(a.Id) > 0)
                {
                    banIdList.Add(a.Id);
                }
            });

            return banIdList;
        }

        // 都市伝説の逃亡
        public void Escape()
        {
            // Ends the battle as lost: draws start again, hints and effects clear, PreviousFailed
            // is set and the map or area music comes back.
            Archive.Enemy.Active = false;
            Archive.Enemy.Lottery = true;
            Archive.Enemy.AdventEffect = false;
            Archive.Enemy.Found = false;
            HintManager.Instance.ClearHint();

            Archive.Enemy.PreviousFailed = true;
            Archive.Enemy.NoiseEffect = false;
            Archive.Etc.SmokeEffect = true;

            AudioManager.Instance.bgm.MapAndArea();
        }

        // 都市伝説の封印
        public void Get()
        {
            // Ends the battle as won, with the same reset of flags and hints as Escape.
            Archive.Enemy.Active = false;
            Archive.Enemy.Lottery = true;
            Archive.Enemy.AdventEffect = false;
            Archive.Enemy.Found = false;
            HintManager.Instance.ClearHint();

            // Capture credit grows by AdventNum, so several enemies at once count several times.
            // Example: 2 captures plus AdventNum 3 gives 5.
            var num = Archive.Enemy.GetCaptureNum(Archive.Enemy.Id);
            Archive.Enemy.SetCaptureNum(Archive.Enemy.Id, num + Archive.Enemy.AdventNum);

            if (Archive.Enemy.Rare)
            {
                // The rare flag is only ever set here, never cleared.
                Archive.Enemy.SetCaptureRare(Archive.Enemy.Id, true);
            }

            PlayerManager.Instance.AddExp(PlayerManager.Type.Enemy);

            // 都市伝説のボーナス魚
            Archive.Item.AddFish(
                bonusData.fishList.Find(a => a.kind == Data.BonusData.Kind.Enemy).value
            );
        }

        // 都市伝説との戦闘で戻ってくる時間切れをチェック
        private void ReturnTimeCheck()
        {
            // 何か開いていたら抜ける
            if (Window.MessageWindow.Instance.open)
            {
                // Any open message window blocks this check, so the timeout chain never stacks on
                // another window.
                return;
            }

            // The flag keeps the chain from being opened again each frame while it is showing.
            if (timeOut && !openReturnTimeWindow)
            {
                // On logo or title screens the enemy escapes with no question asked. On other
                // screens nothing happens, and the check is made again next frame.
                if (Main.Instance.status == Main.Status.Logo || Main.Instance.status == Main.Status.Title)
                {
                    Escape();
                }
                else if (Main.Instance.status == Main.Status.Map || Main.Instance.status == Main.Status.Area)
                {
                    ReturnTimeWindow();
                }
            }
        }

        // 制限時間を過ぎていたらtrueを返す
        private bool timeOut
        {
            get
            {
                // True once the deadline is at or before now; always false with no battle.
                return Archive.Enemy.Active && !(Archive.Enemy.EscapeTime > TimeManager.nowTime);
            }
        }

        // 時間切れごの表示
        private void ReturnTimeWindow()
        {
            // Set before anything opens; every branch of the chain must clear it, or the timeout
            // is never checked again.
            openReturnTimeWindow = true;

            System.Action yes = () =>
            {
                // Extending costs one can.
                if (Archive.Item.CanNum >= 1)
                {
                    Archive.Item.SubCan(1);

                    var enemy = enemyData.EnemyList.Find(a => a.Id == Archive.Enemy.Id);
                    var adventTime = enemy.AdventTime;

                    // escapeTimeLeft is also set so that, if PlayerHealthCheck is freezing the
                    // timer, it keeps the new deadline and not the old snapshot.
                    escapeTimeLeft = adventTime;
                    Archive.Enemy.EscapeTime = TimeManager.nowTime + adventTime;

                    Window.MessageWindow.Instance.Close(() =>
                    {
                        // The flag clears only after the window has closed, which keeps
                        // ReturnTimeCheck off until then.
                        openReturnTimeWindow = false;
                    });
                }
                else
                {
                    Window.MessageWindow.Instance.Close(() =>
                    {
                        // Too few cans leads to the error window, whose "no" answer comes back to
                        // this question.
                        ReturnTimeErrorWindow(ReturnTimeWindow);
                    });
                }
            };
            
            System.Action no = () =>
            {
                Window.MessageWindow.Instance.Close(() =>
                {
                    // Declining asks for confirmation; its "no" reopens this window.
                    ReturnTimeCancelWindow(ReturnTimeWindow);
                });
            };

            // A pause sends OpenWindow back early and clears the flag, so the chain is retried
            // later.
            OpenWindow(textData.GetText("Window_Enemy_ReturnTime"), yes, no);
        }
        // 時間切れご、延長しないときの確認画面
        private void ReturnTimeCancelWindow(System.Action noCallback)
        {
            // Confirming leaves the player with at least one heart, lets the enemy escape and ends
            // the chain.
            System.Action yes = () => { Window.MessageWindow.Instance.Close(() => {
                if (Archive.Player.health == 0)
                {
                    Archive.Player.health = 1;
                }

                Escape();

                AudioManager.Instance.se.EnemyEscaped();

                openReturnTimeWindow = false;
            }); };
            System.Action no = () => { Window.MessageWindow.Instance.Close(noCallback); };
            OpenWindow(textData.GetText("Window_Enemy_Cancel"), yes, no);
        }
        // 時間切れご、猫が足りないときの確認画面
        /// <param name="noCallback">場合に表示する項目</param>
        private void ReturnTimeErrorWindow(System.Action noCallback)
        {
            // Opens the shop and ends the chain. If time is still out, ReturnTimeCheck can start
            // the chain again on a later frame.
            System.Action yes = () => { Window.MessageWindow.Instance.Close(() => {
                Main.Instance.OpenShopEvent();
                openReturnTimeWindow = false;
            }); };
            System.Action no = () => { Window.MessageWindow.Instance.Close(noCallback); };
            OpenWindow(textData.GetText("Window_Enemy_Error"), yes, no);
        }

        // ウィンドウの共通表示処理
        /// <param name="msg">メッセージ</param>
        /// <param name="yes">「はい」を押したときの動作</param>
        /// <param name="no">「いいえ」を押したときの動作</param>
        private void OpenWindow(string msg, System.Action yes, System.Action no)
        {
            // When paused, nothing opens; clearing the caller's flag lets ReturnTimeCheck try again later.
            if (Main.Instance.pause)
            {
                openReturnTimeWindow = false;
                return;
            }

            // The window runs yes or no, and each of those closes it before going on.
            Window.MessageWindow.Instance.Set(msg, Window.MessageWindow.Type.YesNo, yes, no);
            Window.MessageWindow.Instance.Open();
        }

        // 体力減少監視
        // 人の体力が減ったら都市伝説のターンから人のターンに戻す
        private void PlayerRecoveryCheck()
        {
            // 何か開いていたら抜ける
            if (Window.MessageWindow.Instance.open)
            {
                // Blocked by any open message window, as in ReturnTimeCheck.
                return;
            }


            // The flag stops the recovery chain from opening more than once while it is showing.
            if (playerDie && !openPlayerRecoveryWindow)
            {
                // On logo or title screens, zero hearts makes the enemy escape at once.
                if (Main.Instance.status == Main.Status.Logo || Main.Instance.status == Main.Status.Title)
                {
                    Escape();
                }
                else if (Main.Instance.status == Main.Status.Map || Main.Instance.status == Main.Status.Area)
                {
                    PlayerRecoveryWindow();
                }
            }
        }

        // ハートが0になったらtrueを返す
        private bool playerDie
        {
            get
            {
                // True during a battle when hearts are zero or below.
                return Archive.Enemy.Active && !(Archive.Player.health > 0);
            }
        }
        
        // 人と都市伝説の戦闘に戻される際，
        // どんな処理をするかのウィンドウを表示する
        private void PlayerRecoveryWindow()
        {
            // The flag must be cleared by whatever ends the chain.
            openPlayerRecoveryWindow = true;
            var health = HealthCheck();
            if (health == Health.Zero)
            {
                RecoveryCheckAWindow();
            }
            else
            {
                // The chain opens only for zero hearts; any other state releases the flag right
                // away.
                Debug.LogError("ハートが0じゃないのに回復処理が呼ばれた.");
                openPlayerRecoveryWindow = false;
            }
        }

        /// <summary>
        /// Zero means hearts are exactly 0, Max means they are at maxHealth or above, and Half is
        /// anything else.
        /// </summary>
        private enum Health
        {
            Zero,
            Half,
            Max
        }

        private Health HealthCheck()
        {
            var health =
                (Archive.Player.health == 0) ? Health.Zero :
                (Archive.Player.health < Archive.Player.maxHealth) ? Health.Half :
                Health.Max;
            return health;
        }

        /// <summary>
        /// Passes true or false to the callback only after the window has closed, so the next
        /// window opens on a free slot.
        /// </summary>
        private void MessageShow(string textKey, System.Action<bool> callback)
        {
            // When paused, nothing opens; clearing the flag lets PlayerRecoveryCheck try again later.
            if (Main.Instance.pause)
            {
                // No window opens while paused; clearing the flag lets PlayerRecoveryCheck try
                // again after the pause.
                openPlayerRecoveryWindow = false;
                return;
            }


            var text = textData.GetText(textKey);
            Window.MessageWindow.Type type = Window.MessageWindow.Type.YesNo;
            System.Action yes = () =>
            {
                Window.MessageWindow.Instance.Close(() =>
                {
                    callback.Invoke(true);
                });
            };
            System.Action no = () =>
            {
                Window.MessageWindow.Instance.Close(() =>
                {
                    callback.Invoke(false);
                });
            };

            Window.MessageWindow.Instance.Set(text, type, yes, no);
            Window.MessageWindow.Instance.Open();
        }

        /// <summary>
        /// Asked first at zero hearts; yes tries to heal, no goes on by heart state.
        /// </summary>
        private void RecoveryCheckAWindow()
        {
            MessageShow("Window_Player_RecoveryCheckAWindow", r =>
            {
                _RecoveryCheck(r);
            });
        }

        /// <summary>
        /// Same handler as the A window with different text, used when a retry finds hearts partly
        /// filled.
        /// </summary>
        private void RecoveryCheckBWindow()
        {
            MessageShow("Window_Player_RecoveryCheckBWindow", r =>
            {
                _RecoveryCheck(r);
            });
        }

        /// <summary>
        /// Yes below full hearts costs one can for a full heal and returns to battle; too few cans
        /// opens the error window. Yes at full hearts, or no, goes on by heart state.
        /// </summary>
        private void _RecoveryCheck(bool r)
        {
            var health = HealthCheck();
            if (r)
            {
                if (health != Health.Max)
                {
                    // 回復量
                    var consumeFish = 1;

                    // 魚の数Check
                    if (consumeFish <= Archive.Item.CanNum)
                    {
                        // AllRecovery runs only after the can count has been checked.
                        AllRecovery();
                        ReturnToBattle();
                    }
                    else
                    {
                        Window_Enemy_Error();
                    }
                }
                else
                {
                    AllRecoveryWindow();
                }
            }
            else if (health == Health.Zero)
            {
                CheckEscapeWindow();
            }
            else if (health == Health.Half)
            {
                HalfRecoveryWindow();
            }
            else
            {
                AllRecoveryWindow();
            }
        }

        /// <summary>
        /// Yes opens the shop and ends the chain; no asks again by heart state.
        /// </summary>
        private void Window_Enemy_Error()
        {
            MessageShow("Window_Enemy_Error", r =>
            {
                if (r)
                {
                    Main.Instance.OpenShopEvent();
                    openPlayerRecoveryWindow = false;
                }
                else
                {
                    var health = HealthCheck();
                    if (health == Health.Zero)
                    {
                        RecoveryCheckAWindow();
                    }
                    else if (health == Health.Half)
                    {
                        RecoveryCheckBWindow();
                    }
                    else
                    {
                        AllRecoveryWindow();
                    }
                }
            });
        }

        /// <summary>
        /// Yes goes back to battle; no asks about letting the enemy escape.
        /// </summary>
        private void HalfRecoveryWindow()
        {
            MessageShow("Window_Player_HalfRecoveryWindow", r =>
            {
                if (r)
                {
                    ReturnToBattle();
                }
                else
                {
                    CheckEscapeWindow();
                }
            });
        }

        /// <summary>
        /// Offered at full hearts; same branches as the half window.
        /// </summary>
        private void AllRecoveryWindow()
        {
            MessageShow("Window_Player_AllRecoveryWindow", r =>
            {
                if (r)
                {
                    ReturnToBattle();
                }
                else
                {
                    CheckEscapeWindow();
                }
            });
        }

        /// <summary>
        /// Yes lets the enemy escape; no returns to the question that fits the heart state.
        /// </summary>
        private void CheckEscapeWindow()
        {
            MessageShow("Window_Player_CheckEscapeWindow", r =>
            {
                if (r)
                {
                    EnemyEscape();
                }
                else
                {
                    var health = HealthCheck();
                    if (health == Health.Zero)
                    {
                        RecoveryCheckAWindow();
                    }
                    else if (health == Health.Half)
                    {
                        RecoveryCheckBWindow();
                    }
                    else
                    {
                        AllRecoveryWindow();
                    }
                }
            });
        }

        /// <summary>
        /// Fills hearts to maxHealth for one can.
        /// </summary>
        private void AllRecovery()
        {
            var health = HealthCheck();
            if (health != Health.Max)
            {             
                // 回復量
                var consumeFish = 1;
                Archive.Player.health = Archive.Player.maxHealth;

                Archive.Item.SubCan(consumeFish);
            }
            else
            {
                Debug.LogError("ハートを全回復するときに既に全回復していた.");
            }
        }

        /// <summary>
        /// Ends the chain. If hearts are still zero, the enemy escapes instead.
        /// </summary>
        private void ReturnToBattle()
        {
            var health = HealthCheck();
            if (health == Health.Zero)
            {
                EnemyEscape();
                Debug.LogError("都市伝説との戦闘に戻るときにハートが0だった.");
            }

            openPlayerRecoveryWindow = false;
        }

        /// <summary>
        /// Leaves the player at least one heart, ends the battle as an escape and releases the
        /// chain.
        /// </summary>
        private void EnemyEscape()
        {
            var health = HealthCheck();
            if (health == Health.Zero)
            {
                Archive.Player.health = 1;
            }

            Escape();
            openPlayerRecoveryWindow = false;
        }
    }
}
