/*
 * Drives the screen flow by keeping the current and previous Status and switching which screen
 * roots are active, directly, after a fade through Transition, or after a delay through Wait. Each
 * frame, Update derives enemyAdvent from the status. When the saved enemy is active, it runs the
 * one-time advent sequence and toggles the noise, grayscale, corner and smoke effects. Lasting
 * flags live in Archive, and pause combines enemyAdvent with open windows and effect objects.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;
using App.Data;
using App.Window;

namespace App {
    public class Main : Singleton<Main> {
        //フェード中かどうか
        private bool _transition;

        /// <summary>
        /// Each entry binds a Status to a screen root object; ChangeStatus enables the entries
        /// whose type matches, and the UI entry is shared by most screens.
        /// </summary>
        [SerializeField] private List<Controller> controllerList = null;

        private Status _status;
        private Status _prevStatus;

        public Status status { get { return _status; } }
        public Status prevStatus { get { return _prevStatus; } }

        /// <summary>
        /// Set true on Map and Area and false on the other handled screens, recomputed each frame
        /// by EnemyAdventUpdate.
        /// </summary>
        public bool enemyAdvent { get; private set; }

        /// <summary>
        /// True whenever the screen allows no advent or any blocking window or overlay is showing;
        /// for example, on Map with the message window open, the result is true.
        /// </summary>
        public bool pause {
            get {
                var pause = false;
                if (!enemyAdvent) { pause = true; }
                if (MessageWindow.Instance.open) { pause = true; }
                if (CreditWindow.Instance.open) { pause = true; }
                if (TutorialWindow.Instance.open) { pause = true; }
                if (LinkWindow.Instance.open) { pause = true; }
                if (getEnemy.gameObject.activeSelf) { pause = true; }
                if (adventEffect.activeSelf) { pause = true; }
                if (hint.activeSelf) { pause = true; }
                if (levelUpEffect.activeSelf) { pause = true; }
                return pause;
            }
        }

        public int areaId { get; set; }

        [System.Serializable]
        private class Controller {
            [SerializeField] private Status _type;
            [SerializeField] private GameObject _gameObject;

            public Status type { get { return _type; } }
            public GameObject gameObject { get { return _gameObject; } }
        }

        public enum Status {
            None, Logo, Title, Map, Area, Shop, Album, Note, Setting, UI
        }

        [SerializeField] private NoiseEffect noiseEffect = null;
        [SerializeField] private GrayscaleEffect grayscaleEffect = null;
        [SerializeField] private GameObject enemyEffectCorner = null;
        [SerializeField] private GameObject adventEffect = null;
        [SerializeField] private GameObject smokeEffect = null;
        [SerializeField] private GetEnemy getEnemy = null;
        [SerializeField] private GameObject hint = null;
        [SerializeField] private GameObject levelUpEffect = null;

        void Awake() {
            base.Awake();
            Init();
        }

        void Start() {
            NGUIScreenManager.Hide();
            OpenTitleEvent();
            Archive.Etc.SmokeEffect = !Archive.Enemy.Active;
        }

        void Update() {
            AdventEffectCheck();
            SmokeEffectCheck();
        }

        void OpenTitleEvent() {
            Transition(() => {
                ChangeStatus(Status.Title);
                AudioManager.Instance.bgm.Title();
            });
        }

        public void GameStartEvent() {
            AudioManager.Instance.se.GameStart();
            Transition(() => {
                ChangeStatus(Status.Map);
                AudioManager.Instance.bgm.MapAndArea();
            });
        }

        /// <summary>
        /// The effect plays at once, and the Area screen opens 0.2 seconds later without a fade;
        /// Wait has no guard, so each call schedules its own switch.
        /// </summary>
        public void SelectAreaEvent(int id) {
            AudioManager.Instance.se.SelectArea();
            Wait(0.2f, () => {
                ChangeStatus(Status.Area);
                AreaController.Instance.Set(id);
                AudioManager.Instance.se.MapToArea();
            });
        }

        public void OpenMapEvent() {
            ChangeStatus(Status.Map);
        }

        public void OpenShopEvent() {
            ChangeStatus(Status.Shop);
        }

        public void OpenAlbumEvent() {
            ChangeStatus(Status.Album);
        }

        public void OpenNoteEvent() {
            ChangeStatus(Status.Note);
        }

        public void OpenSettingEvent() {
            ChangeStatus(Status.Setting);
        }

        public void CloseSettingEvent() {
            // prevStatus is copied first because ChangeStatus overwrites it: closing settings
            // opened from Area sets prevStatus to Setting, so only the copy still says Area.
            var _prevStatus = prevStatus;
            ChangeStatus(prevStatus);

            if(_prevStatus == Status.Area) {
                AreaController.Instance.Set(AreaController.Instance.areaId);    //エリア画面に入った時の設定に戻す
            }
        }
        
        void Init() {
            // Every screen root starts hidden with its local transform reset, so ChangeStatus only
            // has to toggle activity.
            controllerList.ForEach(a => {
                var gameObject = a.gameObject;
                gameObject.SetActive(false);

                var trans = gameObject.transform;
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one; 
            });

            Archive.Setting.BootCount++;

            // Turns lottery on when it is off and no enemy is active.
            if (!Archive.Enemy.Lottery && !Archive.Enemy.Active) {
                Archive.Enemy.Lottery = true;
            }
        }

        void AdventEffectCheck() {
            EnemyAdventUpdate();

            // The AdventEffect flag in Archive starts the sequence only once per active enemy, and
            // it is cleared once no enemy is active, so the next enemy gets its own sequence.
            if (Archive.Enemy.Active && enemyAdvent) {
                if (!Archive.Enemy.AdventEffect) {
                    Archive.Enemy.AdventEffect = true;
                    StartCoroutine(_AdventEffect());
                }
            } else if(!Archive.Enemy.Active) {
                Archive.Enemy.AdventEffect = false;
            }

            // Noise, grayscale and the corner show together only when the saved setting allows
            // them, the screen allows advents, and no level-up effect is showing.
            var enemyEffect = Archive.Enemy.NoiseEffect && enemyAdvent && !levelUpEffect.activeSelf;
            noiseEffect.enabled = enemyEffect;
            grayscaleEffect.enabled = enemyEffect;
            enemyEffectCorner.SetActive(enemyEffect);

            // Skips the call while UIController has no instance.
            if(UIController.Instance != null) {
                UIController.Instance.EnemyAdvent(enemyEffect);
            }
        }

        IEnumerator _AdventEffect() {
            // While a level-up effect shows, the escape time is pushed to now plus the enemy's
            // advent time every frame; with an advent time of 60, escape ends 60 after the last
            // frame the effect was showing.
            if(levelUpEffect.activeSelf) {
                var enemy = DataManager.Instance.enemyData.EnemyList.Find(a => a.Id == Archive.Enemy.Id);
                while (levelUpEffect.activeSelf) {
                    Archive.Enemy.EscapeTime = TimeManager.nowTime + enemy.AdventTime;
                    yield return null;
                }
            }

            AudioManager.Instance.bgm.EnemyAdvent();
            AudioManager.Instance.se.EnemyAdvent();
            Archive.Etc.SmokeEffect = false;

            // areaId reads -1 during the two-second effect and is then restored, and on the Area
            // screen the area is set again with it.
            var areaId = this.areaId;
            this.areaId = -1;

            adventEffect.SetActive(true);
            yield return new WaitForSeconds(2f);
            adventEffect.SetActive(false);

            this.areaId = areaId;
            if (status == Status.Area) {
                AreaController.Instance.Set(areaId);
            }

            TutorialWindow.Instance.Open(4, true);
            TutorialWindow.Instance.Open(5, true);
        }

        /// <summary>
        /// Logo, UI and None have no case, so on those the previous value is kept.
        /// </summary>
        void EnemyAdventUpdate() {
            switch (status) {
                case Status.Title:
                    enemyAdvent = false;
                    break;

                case Status.Map:
                    enemyAdvent = true;
                    break;

                case Status.Area:
                    enemyAdvent = true;
                    break;

                case Status.Shop:
                    enemyAdvent = false;
                    break;

                case Status.Album:
                    enemyAdvent = false;
                    break;

                case Status.Note:
                    enemyAdvent = false;
                    break;

                case Status.Setting:
                    enemyAdvent = false;
                    break;
            }
        }

        void SmokeEffectCheck() {
            smokeEffect.SetActive(Archive.Etc.SmokeEffect && enemyAdvent);
        }

        /// <summary>
        /// Every change, even to the same status, shifts the current status into prevStatus.
        /// </summary>
        void SetStatus(Status status) {
            _prevStatus = _status;
            _status = status;
        }

        /// <summary>
        /// Title, Logo and Setting show only their own screen, while Map, Area, Shop, Album and
        /// Note also show the shared UI entry and log a screen name. None and UI change the status
        /// but no objects.
        /// </summary>
        void ChangeStatus(Status status) {
            SetStatus(status);

            switch(status) {
                case Status.Logo:
                    controllerList.ForEach(a => a.gameObject.SetActive(a.type == Status.Logo));
                    break;

                case Status.Title:
                    controllerList.ForEach(a => a.gameObject.SetActive(a.type == Status.Title));
                    break;

                case Status.Map:
                    controllerList.ForEach(a => a.gameObject.SetActive(a.type == Status.Map || a.type == Status.UI));
                    GoogleAnalytics.instance.LogScreen("01 Map");
                    break;

                case Status.Area:
                    controllerList.ForEach(a => a.gameObject.SetActive(a.type == Status.Area || a.type == Status.UI));
                    GoogleAnalytics.instance.LogScreen("02 Area");
                    break;

                case Status.Shop:
                    controllerList.ForEach(a => a.gameObject.SetActive(a.type == Status.Shop || a.type == Status.UI));
                    GoogleAnalytics.instance.LogScreen("03 Shop");
                    break;

                case Status.Album:
                    controllerList.ForEach(a => a.gameObject.SetActive(a.type == Status.Album || a.type == Status.UI));
                    GoogleAnalytics.instance.LogScreen("04 Album");
                    break;

                case Status.Note:
                    controllerList.ForEach(a => a.gameObject.SetActive(a.type == Status.Note || a.type == Status.UI));
                    GoogleAnalytics.instance.LogScreen("05 Note");
                    break;

                case Status.Setting:
                    controllerList.ForEach(a => a.gameObject.SetActive(a.type == Status.Setting));
                    GoogleAnalytics.instance.LogScreen("06 Setting");
                    break;
            }
        }

        /// <summary>
        /// Enables one root without hiding the others, and it needs an entry of that type because
        /// Find returns null otherwise.
        /// </summary>
        void OpenController(Status type) {
            controllerList.Find(a => a.type == type).gameObject.SetActive(true);
        }

        void Transition(System.Action process) {
            StartCoroutine(_Transition(process));
        }

        /// <summary>
        /// A request made during a fade is dropped, and its process never runs. Otherwise the
        /// screen fades out, process swaps the screen while it is hidden, and the screen fades back
        /// in.
        /// </summary>
        IEnumerator _Transition(System.Action process) {
            if (_transition) {
                yield break;
            }
            _transition = true;

            yield return StartCoroutine(_Fadeout());
            process();
            yield return StartCoroutine(_Fadein());

            _transition = false;
        }

        /// <summary>
        /// Both fades poll NGUIScreenManager.Active once per frame and finish when it turns false.
        /// </summary>
        IEnumerator _Fadein() {
            NGUIScreenManager.Fadein();
            while (NGUIScreenManager.Active) {
                yield return null;
            }
        }

        IEnumerator _Fadeout() {
            NGUIScreenManager.Fadeout();
            while (NGUIScreenManager.Active) {
                yield return null;
            }
        }

        void Wait(float time, System.Action process) {
            StartCoroutine(_Wait(time, process));
        }

        IEnumerator _Wait(float time, System.Action process) {
            yield return new WaitForSeconds(time);
            process();
        }
    }
}
