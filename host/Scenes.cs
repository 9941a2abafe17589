// The scenes the Unity editor would hold (Boot, Debug, the CatInfo tool scene), built in code; Main is MainScene.
using System;
using System.Collections.Generic;
using System.Reflection;
using App;
using App.Data;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static void RegisterAll()
		{
			Engine.RegisterScene("Boot", Boot);
			Engine.RegisterScene("Main", MainScene.Build);
			Engine.RegisterScene("Debug", Debug);
			Engine.RegisterScene("CatInfo", CatInfo);
		}

		// UI Root with its UICamera, as every scene has.
		static GameObject Root()
		{
			GameObject root = Kit.Obj("UI Root");
			Kit.Set(Kit.Add<UIRoot>(root), "scalingStyle", UIRoot.Scaling.ConstrainedOnMobiles, "manualHeight", 1136);
			GameObject cam = Kit.Obj("Camera", root);
			cam.AddComponent<Camera>();
			cam.AddComponent<UICamera>();
			return root;
		}

		static GameObject Button(string name, GameObject parent, EventDelegate.Callback call, string caption, float x, float y)
		{
			GameObject go = Kit.Button(name, parent, call, x, y);
			go.AddComponent<UILabel>().text = caption;
			return go;
		}

		static void Boot()
		{
			GameObject root = Root();
			Boot boot = Kit.Add<Boot>(Kit.Obj("Boot", root));
			// What Boot shows while the player picks a save (both copies present); hidden by LoadMain.
			GameObject screen = Kit.Obj("BootScreen", root);
			Kit.Texture("BootBg", screen, "boot_bg");
			Kit.Label("BootMessage", screen, "Two saves found. Which one?", 0, 200);
			var choices = new List<Collider>
			{
				Button("UseVer1_1Button", screen, boot.UseVer1_1, "Ver 1.1 (SD card)", 0, 0).GetComponent<Collider>(),
				Button("UseVer1_2Button", screen, boot.UseVer1_2, "Ver 1.2 (internal)", 0, -150).GetComponent<Collider>(),
			};
			// Full-screen collider in front of the buttons: while enabled it takes every tap.
			GameObject ban = Kit.Obj("TapBan", root);
			BoxCollider banCollider = ban.AddComponent<BoxCollider>();
			banCollider.size = new Vector3(640, 1136, 0);
			Kit.Set(ban.AddComponent<TapCover>(), "cover", banCollider, "under", choices);
			choices.ForEach(c => c.enabled = false);
			// The fade screen: NGUIScreenManager finds its texture among its children.
			GameObject fader = Kit.Obj("ScreenManager", root);
			fader.AddComponent<Core.NGUIScreenManager>();
			UITexture fade = Kit.Texture("Fade", fader, "fade_black");
			fade.color = Color.black;
			fade.width = 640;
			fade.height = 1136;
			fade.depth = 1000;
			Kit.Set(boot, "tapBan", banCollider, "boot", screen);
		}

		static void Debug()
		{
			GameObject root = Root();
			Managers(root);
			GameObject panel = Kit.Obj("Debug", root);
			_SceneDebug debug = Kit.Add<_SceneDebug>(panel);
			Kit.Set(debug, "enemyData", Kit.Data<EnemyData>("EnemyData"));
			string[] labels = { "level", "exp", "hp", "can", "fish" };
			for (int i = 0; i < labels.Length; i++)
			{
				Kit.Label(labels[i] + "Title", panel, labels[i], -200, 500 - i * 50);
				Kit.Set(debug, labels[i], Kit.Label(char.ToUpper(labels[i][0]) + labels[i].Substring(1), panel, "", 0, 500 - i * 50));
			}
			// One button per public method: EventLevelUp -> LevelUpButton, LvUpCheck -> LvUpCheckButton.
			MethodInfo[] methods = typeof(_SceneDebug).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			for (int i = 0; i < methods.Length; i++)
			{
				string name = methods[i].Name.StartsWith("Event") ? methods[i].Name.Substring(5) : methods[i].Name;
				var call = (EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), debug, methods[i]);
				Button(name + "Button", panel, call, name, i % 2 * 300 - 150, 200 - i / 2 * 80);
			}
			TutorialWindow(root);
		}

		// What the Debug scene's buttons reach outside it: data, sound (AddCan/AddFish), the tutorial window (AddCan).
		static void Managers(GameObject root)
		{
			GameObject data = Kit.Obj("DataManager", root);
			DataManager dm = Kit.Add<DataManager>(data);
			foreach (FieldInfo f in typeof(DataManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				f.SetValue(dm, typeof(Kit).GetMethod("Data").MakeGenericMethod(f.FieldType).Invoke(null, new object[] { f.FieldType.Name }));
			}
			GameObject audio = Kit.Obj("AudioManager", root);
			audio.AddComponent<Core.AudioManager>();
			Kit.Set(Kit.Add<App.AudioManager>(audio), "_bgm", Clips(typeof(App.AudioManager.BGM)), "_se", Clips(typeof(App.AudioManager.SE)));
		}

		// A BGM/SE clip set: every clip field a placeholder named after it, every clip list one such clip.
		static object Clips(Type type)
		{
			object set = Activator.CreateInstance(type, true);
			foreach (FieldInfo f in type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(AudioClip))
				{
					f.SetValue(set, Kit.Clip(f.Name));
				}
				else if (f.FieldType == typeof(List<AudioClip>))
				{
					f.SetValue(set, new List<AudioClip> { Kit.Clip(f.Name + "_1") });
				}
			}
			return set;
		}

		static void TutorialWindow(GameObject root)
		{
			GameObject go = Kit.Obj("TutorialWindow", root);
			go.AddComponent<BoxCollider>().size = new Vector3(640, 1136, 0);
			Kit.Set(go.AddComponent<SetDepth>(), "type", SetDepth.Type.Window);
			UISprite shadow = Kit.Sprite("TutorialShadow", go, "window_shadow");
			shadow.alpha = 0;
			GameObject wrap = Kit.Obj("TutorialWrap", go);
			Kit.Sprite("TutorialFrame", wrap, "window_frame");
			UILabel message = Kit.Label("TutorialMessage", wrap);
			Kit.Set(go.AddComponent<App.Window.TutorialWindow>(), "tutorialData", Kit.Data<TutorialData>("TutorialData"),
				"message", message, "shadow", shadow.gameObject, "wrap", wrap);
		}

		// The editor tool scene: an area background 640 x 690 (origin top-left) and the cat placed on it.
		static void CatInfo()
		{
			GameObject root = Root();
			GameObject area = Kit.Obj("Area", root, -320, 345);
			UITexture bg = Kit.Child<UITexture>("AreaBg", area, 320, -345);
			bg.width = 640;
			bg.height = 690;
			SpriteRenderer cat = Kit.Child<SpriteRenderer>("Cat", area);
			var cats = new List<object>();
			for (int id = 1; id <= 7; id++)
			{
				cats.Add(Kit.Make(typeof(Config.CatInfo), "CatData", "_id", id, "_sprite", Kit.Spr("kageneko_0" + id)));
			}
			object data = Kit.Make(typeof(Config.CatInfo), "Data", "_areaData", Kit.Data<AreaData>("AreaData"),
				"_areaBg", bg, "_catData", cats, "_catSprite", cat, "_cat", cat.transform);
			Kit.Set(Kit.Add<Config.CatInfo>(Kit.Obj("CatInfo", root)), "_data", data, "場所リスト", 1, "影猫リスト", 1,
				"影猫の位置", new Vector2(320, 400), "影猫の大きさ", 1f);
		}
	}

	/// <summary>Stands in for the raycast order: while the cover's collider is on, the colliders under it get no taps.</summary>
	public class TapCover : MonoBehaviour
	{
		public Collider cover;
		public List<Collider> under;

		private void Update()
		{
			under.ForEach(c => c.enabled = !cover.enabled);
		}
	}
}
