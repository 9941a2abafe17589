// The Main scene's Shop, Album, Note and Setting screens (with their windows and row prefabs), as the editor scene would hold them.
using App;
using App.Data;
using App.Utility;
using App.Window;
using UnityEngine;
using AlbumEntry = App.Album;

namespace Host
{
	public static partial class MainScreens
	{
		// A screen root: built inactive, so its scripts wake (Awake, OnEnable, Start) on first show as in the scene.
		static GameObject MenuScreen(string name, GameObject parent)
		{
			GameObject go = Kit.Obj(name, parent);
			go.SetActive(false);
			return go;
		}

		// A WindowBase window: blocking collider, SetDepth, shadow (alpha 0) and a wrap closed at scale 0.
		static T MenuWindow<T>(string name, GameObject parent, out GameObject wrap) where T : Component
		{
			GameObject go = Kit.Obj(name, parent);
			go.AddComponent<BoxCollider>();
			// Every menu window uses depth 5.
			Kit.Set(go.AddComponent<SetDepth>(), "type", SetDepth.Type.Window, "depth", 5);
			UISprite shadow = Kit.Sprite(name + "Shadow", go, "window_shadow");
			shadow.alpha = 0f;
			wrap = Kit.Obj(name + "Wrap", go);
			wrap.transform.localScale = Vector3.zero;
			Kit.Sprite(name + "Frame", wrap, "window_frame");
			return Kit.Set(go.AddComponent<T>(), "shadow", shadow.gameObject, "wrap", wrap);
		}

		// A vertical scroll list: scroll view with its bar and a one-column grid.
		static UIScrollView MenuScroll(string name, GameObject parent, out UIGrid grid)
		{
			UIScrollView view = Kit.Child<UIScrollView>(name + "Scroll", parent);
			// The scroll bar sits 260 to the right of the list.
			view.verticalScrollBar = Kit.Child<UIScrollBar>(name + "ScrollBar", parent, 260);
			grid = Kit.Child<UIGrid>(name + "Grid", view.gameObject, 0, 200);
			grid.maxPerLine = 1;
			// One column of rows, each 90 tall.
			grid.cellHeight = 90;
			return view;
		}

		// A shop row prefab of one kind: labels, icon and buy mark with that kind's own sprite names.
		static Item MenuRow(string kind)
		{
			GameObject go = Kit.Obj("Shop" + kind + "Row");
			go.AddComponent<BoxCollider>();
			// "Can" gives "shop_can_buy_yes" and "shop_can_buy_no". The row starts on the "no"
			// mark.
			string k = kind.ToLowerInvariant();
			Kit.Set(go.AddComponent<Item>(),
				"nameLabel", Kit.Label("Name", go, "", -100, 20),
				"messageLabel", Kit.Label("Message", go, "", -100, -15),
				"costLabel", Kit.Label("Cost", go, "", 140),
				"iconSprite", Kit.Sprite("Icon", go, "", -240),
				"buySprite", Kit.Sprite("Buy", go, "shop_" + k + "_buy_no", 240),
				"spriteName", Kit.Make(typeof(Item), "SpriteName", "_buyYes", "shop_" + k + "_buy_yes", "_buyNo", "shop_" + k + "_buy_no"));
			// The template itself is go, so the Item on it is returned.
			Kit.Prefab(go);
			return go.GetComponent<Item>();
		}

		public static GameObject Shop(GameObject parent)
		{
			var text = Kit.Data<TextData>("TextData");
			var enemy = Kit.Data<EnemyData>("EnemyData");
			GameObject root = MenuScreen("ShopScreen", parent);
			ShopController shop = root.AddComponent<ShopController>();
			// The background starts on the item tab's image; each Tab carries its own name, for
			// example "shop_bg_fish".
			UISprite bg = Kit.Sprite("ShopBg", root, "shop_bg_item");
			// Each tab gets its own row prefab and grid. All three grids are placed at the same y.
			object Tab(string kind, float y)
			{
				UIGrid grid = Kit.Child<UIGrid>("Shop" + kind + "Grid", root, 0, y);
				grid.maxPerLine = 1;
				grid.cellHeight = 110;
				return Kit.Make(typeof(ShopController), "Setting", "_prefab", MenuRow(kind), "_grid", grid, "_bgSpriteName", "shop_bg_" + kind.ToLowerInvariant());
			}
			Kit.Set(shop, "textData", text, "itemData", Kit.Data<ItemData>("ItemData"), "enemyData", enemy, "background", bg,
				"can", Tab("Can", 250), "fish", Tab("Fish", 250), "item", Tab("Item", 250));
			Kit.Button("ShopTabCan", root, shop.SetCanEvent, -200, 380);
			Kit.Button("ShopTabFish", root, shop.SetFishEvent, 0, 380);
			Kit.Button("ShopTabItem", root, shop.SetItemEvent, 200, 380);

			// The summon list window and its row prefab.
			EnemySummonList list = MenuWindow<EnemySummonList>("EnemySummonList", root, out GameObject wrap);
			UIScrollView view = MenuScroll("EnemySummon", wrap, out UIGrid grid);
			GameObject row = Kit.Obj("EnemySummonItem");
			row.AddComponent<BoxCollider>();
			Kit.Set(row.AddComponent<EnemySummonItem>(), "textData", text,
				"nameLabel", Kit.Label("Name", row), "windowButton", row.AddComponent<WindowButton>());
			Kit.Prefab(row);
			Kit.Set(list, "enemyData", enemy, "item", row, "summonList", grid, "scrollView", view);
			// The close button also gets a WindowButton pointing at this wrap.
			Kit.Button("EnemySummonClose", wrap, list.CloseEvent, 0, -400).AddComponent<WindowButton>().windowWrap = wrap.transform;
			return root;
		}

		// An album entry: the list slots (info false) and the detail popup's entry (info true) share it.
		static AlbumEntry MenuAlbum(GameObject go, bool info, AlbumInfo albumInfo, GameObject rare, UISprite tv)
		{
			// For example, info true gives "album_info_bg_rare" and false gives "album_bg_rare".
			string p = info ? "album_info_" : "album_";
			UISprite bg = Kit.Sprite("Bg", go, p + "bg_normal");
			return Kit.Set(go.AddComponent<AlbumEntry>(), "textData", Kit.Data<TextData>("TextData"), "enemyData", Kit.Data<EnemyData>("EnemyData"),
				"picture", Kit.Texture("Picture", go, "album_none"), "newIcon", Kit.Sprite("New", go, "album_new", 60, 60),
				"rareIcon", rare ?? Kit.Sprite("Rare", go, "album_rare", -60, 60).gameObject, "tvIcon", tv ?? Kit.Sprite("Tv", go, p + "tv_off", 60, -60),
				"tvOnName", p + "tv_on", "tvOffName", p + "tv_off", "nameLabel", Kit.Label("Name", go, "", 0, -40), "numLabel", Kit.Label("Num", go, "", 0, -70),
				"entryBg", bg, "normalEntryBgName", p + "bg_normal", "rareEntryBgName", p + "bg_rare",
				"nonePicture", Kit.Tex("album_none"), "info", info, "albumInfo", albumInfo);
		}

		public static GameObject Album(GameObject parent)
		{
			GameObject root = MenuScreen("AlbumScreen", parent);
			AlbumController album = root.AddComponent<AlbumController>();
			Kit.Obj("AlbumSwipe", root).AddComponent<BoxCollider>().gameObject.AddComponent<Swipe>();
			var slots = new System.Collections.Generic.List<AlbumEntry>();
			for (int i = 0; i < 6; i++)
			{
				// Three columns and two rows: i = 4 gives x = 0, y = -100.
				GameObject slot = Kit.Obj("AlbumSlot" + (i + 1), root, -200 + i % 3 * 200, 200 - i / 3 * 300);
				slot.AddComponent<BoxCollider>();
				slot.AddComponent<UIEventTrigger>();
				slots.Add(MenuAlbum(slot, false, null, null, null));
			}

			// The detail popup: its own entry (rare toggle, TV button), five rumor lines and a close button.
			GameObject infoGo = Kit.Obj("AlbumInfo", root);
			infoGo.AddComponent<SetDepth>().type = SetDepth.Type.AlbumInfo;
			AlbumInfo info = infoGo.AddComponent<AlbumInfo>();
			GameObject wrap = Kit.Obj("AlbumInfoWrap", infoGo);
			GameObject entry = Kit.Obj("AlbumInfoEntry", wrap, 0, 250);
			AlbumEntry infoAlbum = null;
			UISprite tv = Kit.Button("AlbumTv", entry, () => infoAlbum.TvButtonEvent(), 150, 100).AddComponent<UISprite>();
			tv.spriteName = "album_info_tv_off";
			GameObject rare = Kit.Button("AlbumRare", entry, () => infoAlbum.RareButtonEvent(), -150, 100);
			Kit.Sprite("Mark", rare, "album_info_rare");
			infoAlbum = MenuAlbum(entry, true, info, rare, tv);
			var rumors = new System.Collections.Generic.List<AlbumInfoRumor>();
			for (int i = 1; i <= 5; i++)
			{
				// The lines sit at y = -10, -60, -110, -160, -210.
				UILabel line = Kit.Label("AlbumRumor" + i, wrap, "", 0, 40 - i * 50);
				rumors.Add(Kit.Set(line.gameObject.AddComponent<AlbumInfoRumor>(), "msgLabel", line));
			}
			Kit.Set(info, "wrap", wrap, "rumorList", rumors, "album", infoAlbum);
			// Closing also redraws the page, so the viewed entry's "new" mark goes (PageUpdate has no caller in code).
			Kit.Button("AlbumInfoClose", wrap, info.CloseEvent, 250, 400).GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(album.PageUpdate));
			infoGo.SetActive(false);

			Kit.Set(album, "textData", Kit.Data<TextData>("TextData"), "enemyData", Kit.Data<EnemyData>("EnemyData"), "albumInfo", info,
				"albumList", slots, "pageSprite", Kit.Sprite("AlbumPage", root, "album_page_1", 0, -420), "pageSpritePrefix", "album_page_",
				"leftButton", Kit.Button("AlbumPrev", root, album.PageBack, -280, -420),
				"rightButton", Kit.Button("AlbumNext", root, album.PageForward, 280, -420));
			return root;
		}

		public static GameObject Note(GameObject parent)
		{
			var noteData = Kit.Data<NoteData>("NoteData");
			var enemy = Kit.Data<EnemyData>("EnemyData");
			GameObject root = MenuScreen("NoteScreen", parent);
			NoteController note = root.AddComponent<NoteController>();
			GameObject pages = Kit.Obj("NotePages", root);
			for (int i = 1; i <= 8; i++)
			{
				// Two columns and four rows: i = 3 gives x = -150, y = 120. Page ids run from 1 to
				// 8.
				GameObject page = Kit.Obj("NotePage" + i, pages, -150 + (i - 1) % 2 * 300, 300 - (i - 1) / 2 * 180);
				page.AddComponent<BoxCollider>();
				Kit.Set(page.AddComponent<NotePage>(), "noteData", noteData, "enemyData", enemy, "id", i,
					"title", Kit.Sprite("Title", page, "note_title_none"), "newIcon", Kit.Sprite("New", page, "note_new", 100, 50).gameObject);
			}

			// The open page: a texture in a scroll view, a "new" mark and the close button.
			GameObject content = Kit.Obj("NoteContent", root);
			UIScrollView view = Kit.Child<UIScrollView>("NoteScroll", content);
			view.verticalScrollBar = Kit.Child<UIScrollBar>("NoteScrollBar", content, 280);
			UITexture tex = Kit.Texture("NoteText", view.gameObject, "note_text");
			tex.gameObject.AddComponent<BoxCollider>();
			NoteContent nc = Kit.Set(content.AddComponent<NoteContent>(), "noteData", noteData, "texture", tex,
				"newIcon", Kit.Sprite("NoteContentNew", content, "note_content_new", -250, 400).gameObject, "scrollView", view);
			Kit.Button("NoteClose", content, nc.CloseEvent, 250, 400);
			content.SetActive(false);
			Kit.Set(note, "noteContent", nc, "pageList", pages);
			return root;
		}

		public static GameObject Setting(GameObject parent)
		{
			GameObject root = MenuScreen("SettingScreen", parent);
			SettingController setting = root.AddComponent<SettingController>();
			Kit.Sprite("SettingBg", root, "setting_bg");
			NGUIButton Switch(string name, EventDelegate.Callback click, float y)
			{
				GameObject go = Kit.Button(name, root, click, 150, y);
				// Substring(7) drops "Setting": "SettingSound" gives "setting_sound", then
				// "setting_sound_tex_on". A name shorter than seven characters would throw.
				string k = "setting_" + name.Substring(7).ToLowerInvariant();
				Kit.Set(go.AddComponent<OnOffButton>(), "onTexture", Kit.Tex(k + "_tex_on"), "offTexture", Kit.Tex(k + "_tex_off"),
					"uiTexture", Kit.Child<UITexture>("Tex", go, -300));
				return Kit.Set(go.AddComponent<NGUIButton>(), "_sprite", go.AddComponent<UISprite>(),
					"_spriteName", Kit.Make(typeof(NGUIButton), "SpriteName", "_active", k + "_on", "_inactive", k + "_off"));
			}
			Kit.Set(setting, "gimmickButton", Switch("SettingGimmick", setting.GimmickSwitchEvent, 300),
				"audioButton", Switch("SettingSound", setting.AudioSwitchEvent, 180),
				"vibrateButton", Switch("SettingVibrate", setting.VibrateSwitchEvent, 60),
				"gimmickWarning", Kit.Sprite("SettingGimmickWarning", root, "setting_warning_a", 0, 240),
				"gimmickWarningNameA", "setting_warning_a", "gimmickWarningNameB", "setting_warning_b");
			Kit.Button("SettingHowTo", root, setting.HowToViewEvent, 0, -60);
			Kit.Button("SettingAd", root, setting.AdViewEvent, 0, -180);
			Kit.Button("SettingCredit", root, setting.CreditViewEvent, 0, -300);
			Kit.Button("SettingClose", root, setting.CloseEvent, 250, 420);

			// The how-to list window and its row prefab.
			TutorialList list = MenuWindow<TutorialList>("TutorialList", root, out GameObject wrap);
			UIScrollView view = MenuScroll("Tutorial", wrap, out UIGrid grid);
			GameObject row = Kit.Obj("TutorialItem");
			row.AddComponent<BoxCollider>();
			Kit.Set(row.AddComponent<TutorialItem>(), "label", Kit.Label("Label", row));
			Kit.Prefab(row);
			Kit.Set(list, "tutorialData", Kit.Data<TutorialData>("TutorialData"), "item", row, "summonList", grid, "scrollView", view);
			// The close button also gets a WindowButton pointing at this wrap.
			Kit.Button("TutorialListClose", wrap, list.CloseEvent, 0, -400).AddComponent<WindowButton>().windowWrap = wrap.transform;
			return root;
		}
	}
}
