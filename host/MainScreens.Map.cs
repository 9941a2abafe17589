// The Main scene's Map screen (MapController, MapArea tile prefab) and Area screen (AreaController, Cat prefab, monster, hint pickup).
using System;
using System.Collections.Generic;
using App;
using App.Data;
using App.Utility;
using UnityEngine;

namespace Host
{
	public static partial class MainScreens
	{
		/// <summary>Map: tiles Area01..Area20 are cloned by MapController.Start into AreaList (tap AreaNN).</summary>
		public static GameObject Map(GameObject parent)
		{
			AreaData areaData = Kit.Data<AreaData>("AreaData");
			CatData catData = Kit.Data<CatData>("CatData");
			GameObject root = Kit.Obj("Map", parent);
			Kit.Texture("MapBackground", root, "map_bg");
			// Four cells of 150 per line give column x offsets 0, 150, 300, 450. From -225 that
			// spans -225 to 225. Twenty tiles fill five rows of 130.
			GameObject list = Kit.Obj("AreaList", root, -225, 260);
			UIGrid grid = Kit.Add<UIGrid>(list);
			grid.maxPerLine = 4;
			grid.cellWidth = 150;
			grid.cellHeight = 130;
			// Covers the areas not open yet: one name per level 1-8, "" (level 8) hides it.
			UISprite notYet = Kit.Sprite("MapNotYet", root, "map_notyet_lv1");
			var names = new List<string>();
			// This loop gives seven names for levels 1 to 7, at indexes 0 to 6. The "" at index 7
			// is level 8.
			for (int lv = 1; lv < 8; lv++)
			{
				names.Add("map_notyet_lv" + lv);
			}
			names.Add("");
			Kit.Set(Kit.Add<MapController>(root), "areaData", areaData, "mapArea", MapTile(areaData, catData),
				"areaList", list, "grid", grid, "notSprite", notYet, "notSpriteNames", names);
			return root;
		}

		static GameObject MapTile(AreaData areaData, CatData catData)
		{
			GameObject tile = Kit.Obj("MapArea");
			tile.AddComponent<BoxCollider>();
			Kit.Sprite("Tile", tile, "map_area_tile");
			GameObject cursor = Kit.Sprite("Cursor", tile, "map_icon_cursor", 0, 50).gameObject;
			GameObject small = CatIcon("CatSmallIcon", tile, "map_icon_cat_small");
			GameObject large = CatIcon("CatLargeIcon", tile, "map_icon_cat_large");
			GameObject hint = Kit.Sprite("HintIcon", tile, "map_icon_hint").gameObject;
			Kit.Add<MapHintIcon>(hint);
			GameObject rumor = Kit.Obj("EnemyRumorIcon", tile);
			Kit.Set(Kit.Add<MapEnemyIcon>(rumor), "sprite", Kit.Sprite("Mark", rumor, "map_icon_enemy_rumor"));
			GameObject exist = Kit.Sprite("EnemyExistIcon", tile, "map_icon_enemy_exist").gameObject;
			GameObject not = Kit.Sprite("EnemyNotIcon", tile, "map_icon_enemy_not").gameObject;
			// Every icon starts hidden in the template; MapArea holds them all.
			foreach (GameObject icon in new[] { cursor, small, large, hint, rumor, exist, not })
			{
				icon.SetActive(false);
			}
			Kit.Set(Kit.Add<MapArea>(tile), "areaData", areaData, "catData", catData, "cursorIcon", cursor,
				"catSmallIcon", small, "catLargeIcon", large, "hintIcon", hint,
				"enemyRumorIcon", rumor, "enemyExistIcon", exist, "enemyNotIcon", not);
			return Kit.Prefab(tile);
		}

		static GameObject CatIcon(string name, GameObject tile, string sprite)
		{
			GameObject go = Kit.Sprite(name, tile, sprite).gameObject;
			Kit.Add<Animation>(go);
			Kit.Add<MapCatIcon>(go);
			return go;
		}

		/// <summary>Area: background, Field (the 640 x 690 area, origin top-left) with the pooled cats
		/// Cat_00..Cat_19 and the Monster, the HintPickup and the monster's AttackEffect.</summary>
		public static GameObject Area(GameObject parent)
		{
			AreaData areaData = Kit.Data<AreaData>("AreaData");
			GameObject root = Kit.Obj("Area", parent);
			UITexture bg = Kit.Texture("AreaBackground", root, "area_bg");
			// The field's position of (-320, 345) is half of 640 x 690. This puts its origin at
			// the background's top-left corner.
			bg.width = 640;
			bg.height = 690;
			GameObject field = Kit.Obj("Field", root, -320, 345);
			GameObject cats = Kit.Obj("Cats", field);
			// Built before Monster, which takes it as its attackEffect.
			GameObject attack = AttackEffect(root);
			GameObject monster = Monster(field, attack);
			Hint hint = HintPickup(root);
			AreaController area = Kit.Add<AreaController>(root);
			Kit.Set(area, "areaData", areaData, "catData", Kit.Data<CatData>("CatData"), "cat", CatPrefab(),
				"catWrap", cats, "background", bg, "enemy", monster, "hint", hint);
			// Deferred because GetEnemy and GetEnemyClose are built in MainScene's effects after
			// the screens, so Kit.Find would not reach them yet.
			Kit.Later(() => Kit.Set(area, "getEnemy", Kit.Find("GetEnemy"), "getEnemyClose", Kit.Find("GetEnemyClose")));
			return root;
		}

		static GameObject CatPrefab()
		{
			GameObject cat = Kit.Obj("Cat");
			cat.AddComponent<BoxCollider>();
			Animator vanish = Kit.Add<Animator>(cat);
			// The vanish clip's last frame calls AnimeEvent.Inactive in the editor's animation.
			Kit.Add<AnimeEvent>(cat);
			GameObject wrap = Kit.Obj("SpriteWrap", cat);
			Kit.Add<TweenScale>(wrap).enabled = false;
			UISprite sprite = Kit.Sprite("Sprite", wrap, "kageneko_01");
			Kit.Add<Animation>(sprite.gameObject);
			Kit.Set(Kit.Add<Cat>(cat), "spriteWrap", wrap, "uiSprite", sprite, "vanish", vanish);
			return Kit.Prefab(cat);
		}

		static GameObject AttackEffect(GameObject root)
		{
			GameObject attack = Kit.Obj("AttackEffect", root);
			Kit.Add<EnemyAttackEffect>(attack);
			UISprite scratch = Kit.Sprite("Scratch", attack, "");
			Kit.Set(Kit.Add<NGUISpriteAnime>(scratch.gameObject), "sprite", scratch,
				"spriteNameList", new[] { "attack_01", "attack_02", "attack_03" });
			attack.SetActive(false);
			return attack;
		}

		static GameObject Monster(GameObject field, GameObject attack)
		{
			GameObject m = Kit.Obj("Monster", field);
			m.AddComponent<BoxCollider>();
			GameObject wrap = Kit.Obj("Wrap", m);
			UISprite body = Kit.Sprite("Body", wrap, "enemy_body");
			Kit.Set(Kit.Add<RandomMove>(body.gameObject), "max", 10f, "range", 2f);
			UISprite aura = Kit.Sprite("Aura", wrap, "enemy_aura");
			// Shown by its animation only while more than one monster came (AdventNum > 1).
			UISprite multi = Kit.Sprite("MultipleEffect", m, "enemy_multiple", 0, 120);
			multi.alpha = 0;
			// App.Enemy is internal to the game assembly.
			Type type = typeof(Cat).Assembly.GetType("App.Enemy");
			// Calls GameObject.AddComponent<T>() through reflection, since the type can't be named
			// here. If GetType returns null, MakeGenericMethod throws.
			var enemy = (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(m, null);
			Kit.Set(enemy, "enemyData", Kit.Data<EnemyData>("EnemyData"), "wrap", wrap.transform,
				"enemyAnimator", Kit.Add<Animator>(body.gameObject), "enemyEffectAnimator", Kit.Add<Animator>(aura.gameObject),
				"multipleEffectAnimator", Kit.Add<Animator>(multi.gameObject), "attackEffect", attack);
			m.SetActive(false);
			return m;
		}

		static Hint HintPickup(GameObject root)
		{
			GameObject go = Kit.Obj("HintPickup", root, 0, -150);
			go.AddComponent<BoxCollider>();
			UITexture face = Kit.Texture("HintFace", go, "hint_smile");
			UILabel label = Kit.Label("HintText", go, "", 0, -120);
			Hint hint = Kit.Add<Hint>(go);
			Kit.Set(hint, "textData", Kit.Data<TextData>("TextData"), "bonusData", Kit.Data<BonusData>("BonusData"),
				"uiTexture", face, "label", label, "smileFaceTexture", Kit.Tex("hint_smile"), "badFaceTexture", Kit.Tex("hint_bad"));
			// The hint layer (Main's "hint", pausing the game) shows exactly while the pickup is shown,
			// also hiding when the player leaves the area.
			SyncActiveObject sync = Kit.Add<SyncActiveObject>(go);
			// Deferred because HintLayer is built in MainScene after this screen.
			Kit.Later(() =>
			{
				GameObject layer = Kit.Find("HintLayer");
				Kit.Set(hint, "hintView", layer);
				Kit.Set(sync, "target", layer);
			});
			go.SetActive(false);
			return hint;
		}
	}
}
