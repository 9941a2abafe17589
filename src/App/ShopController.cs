/*
 * Builds the shop's three goods grids (cans, fish, items) from the item data once at start and
 * shows one grid at a time, with a background to match. Cans are bought through the store manager
 * with a store product id while a link window covers the wait. Fish are bought with cans, and
 * items with fish, after a yes/no message window. Item purchases either open the enemy summon
 * lists, whose choices come back through the two SelectEnemySummon overloads, or start the cat
 * summon that CatTimer counts down. Enabling the shop also opens a tutorial window, runs a store
 * check and switches the music.
 */
using System;
using System.Collections.Generic;
using App.Archive;
using App.Data;
using App.Window;
using Core;
using UnityEngine;

namespace App
{
    public class ShopController : ControllerBase<ShopController>
    {
        [SerializeField]
        private TextData textData;

        [SerializeField]
        private ItemData itemData;

        [SerializeField]
        private EnemyData enemyData;
        
        [SerializeField]
        private UISprite background;

        /// <summary>
        /// Groups what one shop tab needs: the row prefab instantiated for each entry, the grid
        /// holding the rows, and the background sprite shown while that tab is active.
        /// </summary>
        [Serializable]
        private class Setting
        {
            [SerializeField]
            private Item _prefab;

            [SerializeField]
            private UIGrid _grid;

            [SerializeField]
            private string _bgSpriteName;

            public Item prefab
            {
                get { return this._prefab; }
            }

            public UIGrid grid
            {
                get { return this._grid; }
            }

            public string bgSpriteName
            {
                get { return this._bgSpriteName; }
            }
        }

        [SerializeField]
        private Setting can;

        [SerializeField]
        private Setting fish;

        [SerializeField]
        private Setting item;

        /// <summary>
        /// The tab currently shown. It is null until the first SetItem, which is why SetItem checks
        /// for null before hiding the old tab.
        /// </summary>
        private Setting _activeSetting;

        private void Start()
        {
            //　商品リストの作成
            this.CreateItemList(this.itemData.canList, this.can);
            this.CreateItemList(this.itemData.fishList, this.fish);
            this.CreateItemList(this.itemData.itemList, this.item);

            // All three grids are hidden first so that SetItemEvent below leaves only the item
            // grid visible. Because _activeSetting is still null at that point, SetItem would not
            // hide the others itself.
            this.UnsetItem(this.can);
            this.UnsetItem(this.fish);
            this.UnsetItem(this.item);

            // 各ショップボタンに処理を追加
            this.SetItemEvent();
        }

        private void OnEnable()
        {
            // チュートリアルウィンドウを開く
            Singleton<TutorialWindow>.Instance.Open(7, true);

            // The link window stays up while the store check runs. If the check answers before
            // startTime plus TimeManager.seconds, closing is put off by 0.5 s; otherwise the
            // window closes at once.
            DateTime startTime = TimeManager.now;
            Singleton<LinkWindow>.Instance.Open(() => {
                Singleton<StoreManager>.Instance.Check(result =>
                {
                    StartCoroutine(Tools.Coroutine.Delay(TimeManager.now < startTime + TimeManager.seconds ? 0.5f : 0f,
                    () => { Singleton<LinkWindow>.Instance.Close(); }));
                });
            });

            // music switch
            {
                // Plays the enemy-advent music while an enemy is active and the map music
                // otherwise.
                if (!App.Archive.Enemy.Active)
                {
                    Singleton<AudioManager>.Instance.bgm.MapAndArea();
                }
                else
                {
                    Singleton<AudioManager>.Instance.bgm.EnemyAdvent();
                }
            }
        }

        private void OnDisable()
        {
            // Stopping coroutines drops any pending delayed close of the link window, so the
            // window is closed here directly if it is still open.
            this.StopAllCoroutines();
            
            if (Singleton<LinkWindow>.Instance.open)
            {
                Singleton<LinkWindow>.Instance.Close();
            }
        }

        private void CreateItemList(List<ItemData.Item> list, Setting setting)
        {
            // One row is instantiated under the grid for each entry and initialised from it. An
            // empty list adds no rows.
            list.ForEach(a => 
            {
                GameObject go = Tools.CreateObject(setting.prefab.gameObject, setting.grid.gameObject);
                go.GetComponent<Item>().Init(a);
            });

            // Enabling the grid and setting repositionNow lets it lay out the new rows.
            setting.grid.enabled = true;
            setting.grid.repositionNow = true;
        }

        private void SetItem(Setting setting)
        {
            // Choosing the tab already shown does nothing. Otherwise the previous grid is hidden
            // before the new one is shown, and the background is switched.
            if (this._activeSetting != setting)
            {
                if (this._activeSetting != null)
                {
                    this.UnsetItem(this._activeSetting);
                }

                this._activeSetting = setting;

                setting.grid.gameObject.SetActive(true);
                this.background.spriteName = setting.bgSpriteName;
            }
        }

        private void UnsetItem(Setting setting)
        {
            setting.grid.gameObject.SetActive(false);
        }

        /// <summary>
        /// These are the tab button handlers; Start also calls SetItemEvent so the shop opens on
        /// the item tab.
        /// </summary>
        public void SetCanEvent()
        {
            this.SetItem(this.can);
        }

        public void SetFishEvent()
        {
            this.SetItem(this.fish);
        }

        public void SetItemEvent()
        {
            this.SetItem(this.item);
        }

        public void SelectEnemySummon(int level)
        {
            // The group summon item is looked up only for its cost, which is taken when the player
            // confirms.
            ItemData.Item item = this.itemData.itemList.Find(a => a.type == ItemData.Type.EnemySummonGroup);

            // Only levels up to the player's own level may be summoned; any higher level opens
            // nothing and logs an error.
            if (Player.level >= level)
            {
                OpenWindow(string.Format(this.textData.GetText("Shop_WindowEnemySummonGroup"), level),
                 () =>
                 {
                     // The enemy is created only once the message window has finished closing.
                     // Then the fish cost is taken, and the summon list closes with OpenMapEvent
                     // as its close callback.
                     Singleton<MessageWindow>.Instance.Close(() =>
                     {
                         List<EnemyData.Enemy> enemyList = this.enemyData.EnemyList.FindAll(a => a.Level == level);
                         // enemyList must hold at least one enemy of this level, or the index is
                         // out of range.
                         EnemyData.Enemy enemy = enemyList[Tools.Random.Int(enemyList.Count)];
                         Singleton<EnemyManager>.Instance.CreateEnemy(enemy);

                         Archive.Item.SubFish(item.cost);

                         Singleton<EnemySummonList>.Instance.Close(Singleton<Main>.Instance.OpenMapEvent);

                         GoogleAnalytics.instance.LogScreen("03-3-1 maneki");
                     });
                 }, Singleton<MessageWindow>.Instance.Close);
            }
            else
            {
                Debug.LogError("Error: Archive.Player.level >= level");
            }
        }

        public void SelectEnemySummon(EnemyData.Enemy enemy)
        {
            // Summoning one chosen enemy requires that enemy to have been captured at least once.
            // The flow mirrors the group version but creates that exact enemy.
            ItemData.Item item = this.itemData.itemList.Find(a => a.type == ItemData.Type.EnemySummon);

            if (Archive.Enemy.GetCaptureNum(enemy.Id) > 0)
            {
                OpenWindow(string.Format(this.textData.GetText("Shop_WindowEnemySummon"), enemy.Name),
                () =>
                {
                    Singleton<MessageWindow>.Instance.Close(() =>
                    {
                        Singleton<EnemyManager>.Instance.CreateEnemy(enemy);

                        Archive.Item.SubFish(item.cost);

                        Singleton<EnemySummonList>.Instance.Close(Singleton<Main>.Instance.OpenMapEvent);

                        GoogleAnalytics.instance.LogScreen("03-3-2 manekiDX");
                    });
                }, Singleton<MessageWindow>.Instance.Close);
            }
            else
            {
                Debug.LogError("Error: Archive.Enemy.GetCaptureNum(enemy.Id) > 0");
            }
        }

        /// <summary>
        /// Fills the shared message window as a yes/no prompt and opens it. Both SelectEnemySummon
        /// overloads and Purchase pass the window's Close as the no action.
        /// </summary>
        private void OpenWindow(string msg, Action yes, Action no)
        {
            Singleton<MessageWindow>.Instance.Set(msg, MessageWindow.Type.YesNo, yes, no);
            Singleton<MessageWindow>.Instance.Open();
        }

        public void Purchase(ItemData.Item item)
        {
            // Cans come from the store. The store entry with the same id supplies the product id,
            // and the link window covers the purchase with the same delayed close as in OnEnable.
            if (item.kind == ItemData.Kind.Can)
            {
                DateTime startTime = TimeManager.now;
                Singleton<LinkWindow>.Instance.Open(() => {
                    StoreData.Item storeItem = Singleton<DataManager>.Instance.storeData.itemList.Find(v => v.id == item.id);

                    Singleton<StoreManager>.Instance.Purchase(storeItem.androidProductId, result =>
                    {
                        StartCoroutine(Tools.Coroutine.Delay(TimeManager.now < startTime + TimeManager.seconds ? 0.5f : 0f,
                        () => {
                            Singleton<LinkWindow>.Instance.Close();

                            // Cans are added only when the purchase succeeds. Ids 1 to 4 pick the
                            // analytics label, and any other id logs a fallback label.
                            if (result)
                            {
                                Archive.Item.AddCan(item.num);

                                string str = string.Empty;
                                switch (item.id)
                                {
                                    case 1:
                                        str = "koban x3";
                                        break;
                                    case 2:
                                        str = "koban x10";
                                        break;
                                    case 3:
                                        str = "koban x30";
                                        break;
                                    case 4:
                                        str = "koban x60";
                                        break;                                    
                                    default:
                                        str = "koban error";
                                        break;

                                }
                                GoogleAnalytics.instance.LogScreen(str);
                            }
                        }));
                    });
                });
            }
            else if (item.kind == ItemData.Kind.Fish && item.cost <= Archive.Item.CanNum)
            {
                // Fish cost cans, and affordability is compared with CanNum before the prompt
                // opens. With 5 cans, an item costing 3 opens the prompt and one costing 6 opens
                // nothing. On Yes the fish are added, the cans are taken and the window closes.
                OpenWindow(string.Format(this.textData.GetText("Shop_WindowFish"), item.cost, item.num),
                 () =>
                 {
                     Archive.Item.AddFish(item.num);
                     Archive.Item.SubCan(item.cost);

                     Singleton<MessageWindow>.Instance.Close();

                     string str = string.Empty;
                     // Ids 1 to 4 pick the analytics label; any other id gets the fallback label.
                     switch (item.id)
                     {
                         case 1:
                             str = "niboshi 200";
                             break;
                         case 2:
                             str = "niboshi 1100";
                             break;
                         case 3:
                             str = "niboshi 2400";
                             break;
                         case 4:
                             str = "niboshi 6500";
                             break;
                         default:
                             str = "niboshi error";
                             break;

                     }

                     GoogleAnalytics.instance.LogScreen(str);
                 }, Singleton<MessageWindow>.Instance.Close);
            }
            else if (item.kind == ItemData.Kind.Item && item.cost <= Archive.Item.FishNum)
            {
                // Items cost fish and are first compared with FishNum. The two enemy summon types
                // only open a summon list, and only while no enemy is active; the fish are spent
                // later in SelectEnemySummon.
                switch (item.type)
                {
                    case ItemData.Type.EnemySummon:
                        if (!App.Archive.Enemy.Active)
                        {
                            Singleton<EnemySummonList>.Instance.EnemySummon();
                        }
                        break;
                    case ItemData.Type.EnemySummonGroup:
                        if (!App.Archive.Enemy.Active)
                        {
                            Singleton<EnemySummonList>.Instance.EnemySummonGroup();
                        }
                        break;
                    case ItemData.Type.CatSummon:
                        // Only one cat summon can run at a time. Confirming marks it on, stores
                        // the start time that CatTimer counts 60 seconds from, sets the stop time
                        // equal to it, and takes the fish.
                        if (!App.Archive.Item.CatSummon)
                        {
                            OpenWindow(this.textData.GetText("Shop_WindowCatSummon"),
                            () =>
                            {
                                Archive.Item.CatSummon = true;
                                Archive.Item.CatSummonStartTime = TimeManager.nowTime;
                                Archive.Item.CatSummonStopTime = Archive.Item.CatSummonStartTime;

                                Archive.Item.SubFish(item.cost);

                                Singleton<MessageWindow>.Instance.Close();

                                GoogleAnalytics.instance.LogScreen("03-3-3 suzu");
                            }, Singleton<MessageWindow>.Instance.Close);
                        }
                        break;
                    // Other item types do nothing here.
                    default:
                        break;
                }

            }
        }
    }
}
