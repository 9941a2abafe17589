// The Main scene (title, managers, header, windows, effects, Main) as the Unity editor's scene file would hold it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App;
using App.Data;
using App.Utility;
using App.Window;
using Core;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds the whole Main scene tree in code. The order of the sections matters: see the notes
	/// on managers, effects and Main.
	/// </summary>
	public static class MainScene
	{
		public static void Build()
		{
			App.Main main = null;
			App.AudioManager audio = null;
			// The button's own action runs first, then the button sound plays.
			Action<Action> click = a => { a(); audio.ButtonEvent(); };

			var area = Kit.Data<AreaData>("AreaData");
			var cat = Kit.Data<CatData>("CatData");
			var enemy = Kit.Data<EnemyData>("EnemyData");
			var hint = Kit.Data<HintData>("HintData");
			var player = Kit.Data<PlayerData>("PlayerData");
			var text = Kit.Data<TextData>("TextData");
			var bonus = Kit.Data<BonusData>("BonusData");

			// ---- managers (first in the tree: the screens' OnEnable use them) ----
			var managers = Kit.Obj("Managers");
			Kit.Set(Kit.Child<DataManager>("DataManager", managers), "_areaData", area, "_catData", cat, "_enemyData", enemy,
				"_hintData", hint, "_itemData", Kit.Data<ItemData>("ItemData"), "_playerData", player, "_textData", text,
				"_notificationData", Kit.Data<NotificationData>("NotificationData"), "_storeData", Kit.Data<StoreData>("StoreData"),
				"_etcData", Kit.Data<EtcData>("EtcData"));
			var sound = Kit.Obj("AudioManager", managers);
			// Both audio components live on one object; the Core one is added before the App one.
			Kit.Add<Core.AudioManager>(sound);
			// Clips fills every AudioClip field of the BGM and SE holders. Assigning audio here is
			// what makes click usable.
			audio = Kit.Set(Kit.Add<App.AudioManager>(sound), "_bgm", Clips(typeof(App.AudioManager.BGM)), "_se", Clips(typeof(App.AudioManager.SE)));
			Kit.Child<TimeManager>("TimeManager", managers);
			var playerManager = Kit.Child<PlayerManager>("PlayerManager", managers);
			Kit.Set(Kit.Child<CatManager>("CatManager", managers), "areaData", area, "catData", cat);
			var enemyManager = Kit.Child<EnemyManager>("EnemyManager", managers);
			Kit.Set(enemyManager, "areaData", area, "enemyData", enemy, "textData", text, "bonusData", bonus, "debugLog", Kit.Add<DebugLog>(enemyManager.gameObject));
			Kit.Set(Kit.Child<HintManager>("HintManager", managers), "hintData", hint, "enemyData", enemy, "areaData", area);
			Kit.Child<ItemManager>("ItemManager", managers);
			Kit.Child<NotifyManager>("NotifyManager", managers);
			Kit.Child<StoreManager>("StoreManager", managers);
			Kit.Child<VibrateManager>("VibrateManager", managers);
			Kit.Child<ArchiveSave>("ArchiveSave", managers);
			Kit.Child<FPSSetting>("FPSSetting", managers);
			Kit.Child<Facebook.AndroidFacebookLoader>("FacebookLoader", managers); // FB takes its implementation from it

			// ---- UI Root, camera, screen fade ----
			var root = Kit.Obj("UI Root");
			var uiRoot = Kit.Add<UIRoot>(root);
			Kit.Add<NGUIRootHelper>(root);
			var camGo = Kit.Obj("Camera", root);
			var cam = Kit.Add<Camera>(camGo);
			Kit.Add<UICamera>(camGo);
			var noise = Kit.Add<NoiseEffect>(camGo);
			var gray = Kit.Add<GrayscaleEffect>(camGo);
			noise.enabled = gray.enabled = false;
			Kit.Set(Kit.Add<NGUIScreenFixed>(root), "root", uiRoot, "cam", cam);
			var fade = Kit.Obj("ScreenFade", root);
			Kit.Add<NGUIScreenManager>(fade);
			// Depth 90 keeps the fade above the other ScreenEffect widgets built here, which use 0
			// to 20.
			Depth(Kit.Texture("Fade", fade, "fade"), SetDepth.Type.ScreenEffect, 90);

			// ---- title ----
			var titleGo = Kit.Obj("Title", root);
			Kit.Add<BoxCollider>(titleGo);
			var title = Kit.Add<TitleController>(titleGo);
			Depth(Kit.Texture("TitleBackground", titleGo, "title_background"), SetDepth.Type.Title);
			var message = Kit.Obj("TitleMessage", titleGo);
			var gimmick = Kit.Obj("Consent", titleGo);
			Kit.Sprite("ConsentFrame", gimmick, "consent_frame");
			Btn("ConsentYes", gimmick, title.GimmickYesButton, -100, -150);
			Btn("ConsentNo", gimmick, title.GimmickNoButton, 100, -150);
			var start = Btn("StartButton", titleGo, title.StartButton, 0, -300);
			var azamiButton = Btn("AzamiButton", titleGo, title.AzamiButton, 200, 410);
			var azami = Kit.Obj("Azami", titleGo);
			Kit.Texture("AzamiPanel", azami, "azami");
			Btn("AzamiClose", azami, title.AzamiCloseButton, 250, 400);
			Kit.Set(title, "textData", text, "message", message, "gimmick", gimmick,
				"messageLabel", Kit.Label("TitleMessageLabel", message), "gimmickLabel", Kit.Label("ConsentLabel", gimmick, "", 0, 50),
				"gimmickCheckLabel", Kit.Label("ConsentCheckLabel", gimmick), "azami_button", azamiButton, "start_button", start, "azami", azami);
			// The consent panel, start button, Azami button and Azami panel all start hidden.
			foreach (var go in new[] { gimmick, start, azamiButton, azami })
			{
				go.SetActive(false);
			}

			// ---- the other screens ----
			var screens = new List<(App.Main.Status, GameObject)>
			{
				(App.Main.Status.Title, titleGo),
				(App.Main.Status.Map, MainScreens.Map(root)),
				(App.Main.Status.Area, MainScreens.Area(root)),
				(App.Main.Status.Shop, MainScreens.Shop(root)),
				(App.Main.Status.Album, MainScreens.Album(root)),
				(App.Main.Status.Note, MainScreens.Note(root)),
				(App.Main.Status.Setting, MainScreens.Setting(root)),
			};

			// ---- effects (built before the header: Status points at two of them) ----
			var effects = Kit.Obj("Effects", root);
			var levelUp = Kit.Obj("LevelUpEffect", effects);
			var advent = Kit.Obj("AdventEffect", effects);
			var getEnemyGo = Kit.Obj("GetEnemy", effects);

			// ---- header (UIController) ----
			var ui = Kit.Obj("UI", root);
			var uic = Kit.Add<UIController>(ui);
			var header = Kit.Obj("Header", ui, 0, 500);
			var adventSprites = new List<EnemyAdventSprite>();
			foreach (var n in new[] { "HeaderBackground", "HeaderFrame" })
			{
				// Substring(6) drops "Header": "HeaderFrame" becomes "header_frame", and its
				// advent name is "header_frame_advent". Any name shorter than six characters would
				// throw.
				var s = Depth(Kit.Sprite(n, header, "header_" + n.Substring(6).ToLower()), SetDepth.Type.UI);
				adventSprites.Add(Kit.Set(Kit.Add<EnemyAdventSprite>(s.gameObject), "sprite", s, "normal", s.spriteName, "enemyAdvent", s.spriteName + "_advent"));
			}
			// Six hearts at x = -300 + i * 36, so i = 1..6 gives -264, -228, ... -84.
			var hearts = Enumerable.Range(1, 6).Select(i => UpAnime(Kit.Sprite("Heart" + i, header, "heart_max", -300 + i * 36, 40))).ToList();
			// Only the first heart can blink. It pings between alpha 1 and 0.2 every 0.5 s, and
			// starts disabled.
			var blink = Kit.Add<TweenAlpha>(hearts[0].gameObject);
			blink.style = UITweener.Style.PingPong;
			blink.from = 1;
			blink.to = 0.2f;
			blink.duration = 0.5f;
			blink.enabled = false;
			var canIcon = Kit.Sprite("CanIcon", header, "can_icon", 20, 40);
			var fishIcon = Kit.Sprite("FishIcon", header, "fish_icon", 160, 40);
			Kit.Set(uic, "header", header, "levelSprite", Kit.Sprite("Level", header, "level_1", -280, -10),
				"expGaugeSprite", Kit.Sprite("ExpGauge", header, "exp_gauge", -150, -10), "healthSpriteList", hearts,
				"realMoneySpriteList", Digits("Can", header, 100), "gameMoneySpriteList", Digits("Fish", header, 250),
				"spriteName", Kit.Make(typeof(UIController), "SpriteName",
					"_levelNumbers", Enumerable.Range(0, 9).Select(i => "level_" + i).ToList(),
					"_moneyNumbers", Enumerable.Range(0, 10).Select(i => "number_" + i).ToList(),
					"_healthNone", "heart_none", "_healthHalf", "heart_half", "_healthMax", "heart_max"),
				"areaName", Kit.Label("AreaName", header, "", 0, -60), "enemyAdventSpriteList", adventSprites,
				"canUpAnime", UpAnime(canIcon).gameObject, "fishUpAnime", UpAnime(fishIcon).gameObject);
			var menu = new (string, Action)[]
			{
				("MapButton", () => main.OpenMapEvent()), ("ShopButton", () => main.OpenShopEvent()),
				("AlbumButton", () => main.OpenAlbumEvent()), ("NoteButton", () => main.OpenNoteEvent()),
				("SettingButton", () => main.OpenSettingEvent()),
			};
			var buttons = new List<GameObject>();
			var menuBar = Kit.Obj("Menu", ui, 0, 500); // beside Header: UIController hides Header on the album
			for (int i = 0; i < menu.Length; i++)
			{
				// Copied into a local because the for variable i is shared by all iterations. A
				// lambda reading menu[i] would see i == menu.Length after the loop and go out of
				// range.
				var act = menu[i].Item2;
				// The buttons sit at x = -240, -120, 0, 120, 240.
				buttons.Add(Btn(menu[i].Item1, menuBar, () => click(act), -240 + i * 120, -110));
			}
			// Indexes 2 and 3 are Album and Note because of the order of menu above. Reordering
			// menu moves these badges.
			Kit.Set(Kit.Add<UIAlbumNew>(Kit.Sprite("AlbumNew", buttons[2], "album_new", 40, 30).gameObject), "enemyData", enemy);
			Kit.Set(Kit.Add<UINoteNew>(Kit.Sprite("NoteNew", buttons[3], "note_new", 40, 30).gameObject), "enemyData", enemy);
			// status: monster level or mood, with a flash per mood change
			var statusGo = Kit.Obj("Status", header, 250, -10);
			var moods = new List<GameObject>();
			foreach (var n in new[] { "Weak", "Medium", "Strong" })
			{
				var m = Kit.Obj("Mood" + n, statusGo);
				// Three flash frames per mood, for example "mood_weak_flash1" to
				// "mood_weak_flash3".
				var flash = Enumerable.Range(1, 3).Select(i => Sprite2D("Mood" + n + "Flash" + i, m, "mood_" + n.ToLower() + "_flash" + i)).ToList();
				Kit.Set(Kit.Add<StatusAnime>(m), "spriteList", flash);
				m.SetActive(false);
				moods.Add(m);
			}
			var mood = Kit.Obj("StatusMood", statusGo);
			Kit.Add<Animator>(mood);
			// moods[0..2] follow the Weak, Medium, Strong order of the loop above.
			Kit.Set(Kit.Add<App.Status>(statusGo), "app", Kit.Sprite("StatusApp", statusGo, ""), "mood", mood,
				"appNew", "status_new", "appPrefix", "status_level_", "rareAppSuffix", "_rare", "adventEffect", advent,
				"moodWeak", moods[0], "moodMedium", moods[1], "moodStrong", moods[2], "levelUpEffect", levelUp);
			var catTimer = Kit.Obj("CatTimer", header, -100, -160);
			Kit.Set(Kit.Add<CatTimer>(catTimer), "timerLabel", Kit.Label("CatTimerLabel", catTimer), "icon", Kit.Sprite("CatTimerIcon", catTimer, "cat_timer_icon", -60).gameObject);
			var enemyTimer = Kit.Obj("EnemyTimer", header, 100, -160);
			Kit.Set(Kit.Add<EnemyTimer>(enemyTimer), "timerLabel", Kit.Label("EnemyTimerLabel", enemyTimer));
			// Added after the header exists. Main controls it as Status.UI, and it is hidden with
			// the other screens at the end.
			screens.Add((App.Main.Status.UI, ui));

			// ---- windows (active: WindowBase hides its wrap) ----
			var windows = Kit.Obj("Windows", root);
			// The window depths 10 to 50 are all different, so overlapping windows stack in a
			// fixed order.
			var msgWrap = Window<MessageWindow>("Message", windows, 10, out var msgWin);
			var yes = Trigger("MessageYes", msgWrap, -100, -120);
			var no = Trigger("MessageNo", msgWrap, 100, -120);
			// Each key maps to its lowercased button sprite, for example "Next" to "button_next".
			Kit.Set(msgWin, "msgA", Kit.Label("MessageTextA", msgWrap), "msgB", Kit.Label("MessageTextB", msgWrap, "", 0, 40),
				"yesButton", yes, "noButton", no, "spriteName", new[] { "Yes", "No", "Next", "Prev" }.Select(k =>
					Kit.Make(typeof(MessageWindow), "SpriteName", "_key", k, "_value", "button_" + k.ToLower())).ToList());
			Kit.Texture("Credit", Window<CreditWindow>("Credit", windows, 20, out _), "credit");
			var tutWrap = Window<TutorialWindow>("Tutorial", windows, 30, out var tutWin);
			Kit.Set(tutWin, "tutorialData", Kit.Data<TutorialData>("TutorialData"), "message", Kit.Label("TutorialMessage", tutWrap));
			var linkWrap = Window<LinkWindow>("Link", windows, 40, out var linkWin);
			Kit.Set(linkWin, "textData", text, "msg", Kit.Label("LinkMessage", linkWrap));
			var quitWrap = Window<QuitWindow>("Quit", windows, 50, out var quitWin);
			Kit.Set(quitWin, "textData", text, "msg", Kit.Label("QuitMessage", quitWrap));
			WinButton(Btn("QuitButton", quitWrap, quitWin.QuitEvent, -100, -120), quitWrap);
			WinButton(Btn("QuitClose", quitWrap, quitWin.CloseEvent, 100, -120), quitWrap);

			// ---- effects ----
			var corner = Depth(Kit.Sprite("EnemyEffectCorner", effects, "enemy_effect_corner"), SetDepth.Type.ScreenEffect);
			Kit.Set(Kit.Add<NGUISpriteAnime>(corner.gameObject), "sprite", Kit.Sprite("CornerAnime", corner.gameObject, ""), "spriteNameList", new[] { "corner_anime_1", "corner_anime_2" });
			var smoke = Depth(Kit.Texture("SmokeEffect", effects, "smoke"), SetDepth.Type.ScreenEffect).gameObject;
			Kit.Set(Kit.Add<RandomMove>(smoke), "max", 20f, "range", 2f);
			// advent: a sprite animation shown through NGUI
			Kit.Add<Animator>(advent);
			Kit.Add<SpriteRenderer>(advent).sprite = Kit.Spr("adventEffect");
			Depth(Kit.Add<UI2DSprite>(advent), SetDepth.Type.ScreenEffect, 10);
			// The animation is drawn at a fixed 640 x 1136.
			Kit.Set(Kit.Add<NGUI2DSpriteAnimation>(advent), "fixedSize", true, "width", 640, "height", 1136);
			Kit.Add<AnimeEvent>(advent);
			// the hint layer (the Area's Hint.hintView; Main counts it as a pause)
			var hintView = Depth(Kit.Sprite("HintLayer", effects, "hint_layer"), SetDepth.Type.ScreenEffect, 20).gameObject;
			// level up
			var luWrap = Kit.Obj("LevelUpWrap", levelUp);
			var effect1 = Sprite2D("LevelUpEffect1", luWrap, "effect1");
			var effect2 = Sprite2D("LevelUpEffect2", luWrap, "effect2");
			// effect2 is passed as its Animator, not as the sprite.
			Kit.Set(Kit.Add<LevelUpEffect>(levelUp), "wrap", luWrap, "effect1", effect1, "effect2", Kit.Add<Animator>(effect2.gameObject), "speed", 2f, "getEnemy", getEnemyGo);
			luWrap.SetActive(false);
			// capture: surprise, then the reveal card with share buttons
			var getEnemy = Kit.Add<GetEnemy>(getEnemyGo);
			Depth(Kit.Add<UISprite>(getEnemyGo), SetDepth.Type.GetEnemy).spriteName = "get_enemy_background";
			var surpriseGo = Kit.Obj("Surprise", getEnemyGo);
			var surprise = Kit.Set(Kit.Add<Surprise>(surpriseGo), "enemyData", enemy, "surprise", Depth(Kit.Add<UITexture>(surpriseGo), SetDepth.Type.GetEnemy, 20));
			var viewGo = Kit.Obj("GetView", getEnemyGo);
			Kit.Add<BoxCollider>(viewGo);
			var view = Kit.Set(Kit.Add<GetView>(viewGo), "enemyData", enemy, "textData", text, "getEnemy", getEnemy,
				"album", Depth(Kit.Texture("GetViewPicture", viewGo, ""), SetDepth.Type.GetEnemy, 10), "label", Kit.Label("GetViewName", viewGo, "", 0, -300));
			Btn("TwitterButton", viewGo, getEnemy.TwitterPostEvent, -150, -400);
			Btn("LineButton", viewGo, getEnemy.LinePostEvent, 0, -400);
			Btn("FacebookButton", viewGo, getEnemy.FacebookPostEvent, 150, -400);
			var closeGo = Kit.Obj("GetEnemyClose", effects);
			Kit.Set(Kit.Add<GetEnemyClose>(closeGo), "textData", text, "enemyData", enemy, "levelUpEffect", levelUp);
			var shadow = Kit.Sprite("GetEnemyShadow", effects, "get_enemy_shadow");
			Kit.Set(Kit.Add<SyncActiveObject>(getEnemyGo), "target", shadow.gameObject);
			Kit.Set(getEnemy, "textData", text, "enemyData", enemy, "bonusData", bonus, "surprise", surprise, "getView", view, "getEnemyClose", closeGo);
			// hintView must start hidden, since Main counts it as a pause. The rest start hidden
			// too, after all their children and components are in place.
			foreach (var go in new[] { levelUp, advent, hintView, getEnemyGo, surpriseGo, viewGo, closeGo, shadow.gameObject })
			{
				go.SetActive(false);
			}
			Kit.Set(playerManager, "bonusData", bonus, "levelUpEffect", levelUp);

			// ---- tap marks, debug button, overlays ----
			var tapPrefab = Kit.Prefab(Kit.Obj("TapMarkAnime"));
			Depth(Kit.Add<UISprite>(tapPrefab), SetDepth.Type.TapMark);
			// Four frames, tap_1 to tap_4, at 0.05 s each.
			Kit.Set(Kit.Add<TapAnime>(tapPrefab), "time", 0.05f, "spriteNameList", Enumerable.Range(1, 4).Select(i => "tap_" + i).ToList());
			Kit.Set(Kit.Child<TapMark>("TapMark", root), "tapMark", tapPrefab);
			var debug = Kit.Child<_Debug>("_Debug", root);
			Depth(Btn("DebugButton", debug.gameObject, debug.OpenDebugEvent, 280, -540).GetComponent<UISprite>(), SetDepth.Type.Debug);
			var fps = Kit.Obj("FPSCounter", root);
			Kit.Add<GUIText>(fps);
			Kit.Add<FPSCounter>(fps);
			var date = Kit.Obj("BuildDateText", root);
			Kit.Add<GUIText>(date);
			Kit.Set(Kit.Add<BuildDateText>(date), "buildData", Kit.Data<BuildData>("BuildData"));

			// ---- Main, last ----
			main = Kit.Child<App.Main>("Main", root);
			// Each screen becomes one Controller entry pairing its Status with its root object.
			Kit.Set(main, "controllerList", screens.Select(s => Kit.Make(typeof(App.Main), "Controller", "_type", s.Item1, "_gameObject", s.Item2)).ToList(),
				"noiseEffect", noise, "grayscaleEffect", gray, "enemyEffectCorner", corner.gameObject, "adventEffect", advent,
				"smokeEffect", smoke, "getEnemy", getEnemy, "hint", hintView, "levelUpEffect", levelUp);
			Kit.Wire();
			// Unity's scene held the screens hidden: their singletons register when Main first shows them
			// (their OnEnable opens windows whose Start has not run at load).
			screens.ForEach(s => s.Item2.SetActive(false));
		}

		// Every AudioClip field gets a placeholder named after it; clip lists get two.
		static object Clips(Type t)
		{
			// t must have a parameterless constructor. Fields of any other type keep their default
			// values.
			object o = Activator.CreateInstance(t);
			// Non-public fields are included, so private serialized fields are filled as well.
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.FieldType == typeof(AudioClip))
				{
					// A field named x gets a clip named "x". A List<AudioClip> field named x gets
					// "x1" and "x2".
					f.SetValue(o, Kit.Clip(f.Name));
				}
				else if (f.FieldType == typeof(List<AudioClip>))
				{
					f.SetValue(o, new List<AudioClip> { Kit.Clip(f.Name + "1"), Kit.Clip(f.Name + "2") });
				}
			}
			return o;
		}

		static GameObject Btn(string name, GameObject parent, EventDelegate.Callback onClick, float x = 0, float y = 0)
		{
			GameObject go = Kit.Button(name, parent, onClick, x, y);
			// The sprite comes from the whole lowercased name: "StartButton" becomes
			// "button_startbutton".
			Kit.Add<UISprite>(go).spriteName = "button_" + name.ToLower();
			return go;
		}

		// A window: collider, depth, a shadow and the wrap that holds its contents (returned).
		static GameObject Window<T>(string name, GameObject parent, int depth, out T win) where T : Component
		{
			GameObject go = Kit.Obj(name + "Window", parent);
			Kit.Add<BoxCollider>(go);
			Kit.Set(Kit.Add<SetDepth>(go), "type", SetDepth.Type.Window, "depth", depth);
			win = Kit.Add<T>(go);
			UISprite shadow = Kit.Sprite(name + "Shadow", go, "window_shadow");
			shadow.alpha = 0;
			GameObject wrap = Kit.Obj(name + "Wrap", go);
			Kit.Sprite(name + "Frame", wrap, "window_frame");
			Kit.Set(win, "shadow", shadow.gameObject, "wrap", wrap);
			// The wrap is returned rather than the window object, because callers put the window's
			// contents inside it.
			return wrap;
		}

		static void WinButton(GameObject button, GameObject wrap)
		{
			Kit.Add<WindowButton>(button).windowWrap = wrap.transform;
		}

		// A window button whose handlers MessageWindow.Set fills in.
		static UIEventTrigger Trigger(string name, GameObject wrap, float x, float y)
		{
			GameObject go = Kit.Obj(name, wrap, x, y);
			Kit.Add<BoxCollider>(go);
			Kit.Add<UISprite>(go).spriteName = "button_yes";
			WinButton(go, wrap);
			return Kit.Add<UIEventTrigger>(go);
		}

		static List<UISprite> Digits(string name, GameObject parent, float x)
		{
			// Four digit sprites stepping 24 left: for x = 100 they sit at 100, 76, 52 and 28,
			// with index 0 the rightmost. Each starts as number_0.
			return Enumerable.Range(0, 4).Select(i => Kit.Sprite(name + "Digit" + i, parent, "number_0", x - i * 24, 40)).ToList();
		}

		static UISprite UpAnime(UISprite sprite)
		{
			Kit.Set(Kit.Add<ItemUpAnime>(sprite.gameObject), "sprite", sprite.transform);
			return sprite;
		}

		static UI2DSprite Sprite2D(string name, GameObject parent, string sprite)
		{
			UI2DSprite s = Kit.Child<UI2DSprite>(name, parent);
			s.sprite2D = Kit.Spr(sprite);
			return s;
		}

		static T Depth<T>(T widget, SetDepth.Type type, int depth = 0) where T : Component
		{
			// The widget is returned so the call can wrap a creation expression. depth defaults to
			// 0.
			Kit.Set(Kit.Add<SetDepth>(widget.gameObject), "type", type, "depth", depth);
			return widget;
		}
	}
}
