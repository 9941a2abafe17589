using System.Collections.Generic;
using System.Linq;
using App;
using Core;
using Core.Extend;
using Host;
using UnityEngine;
using Xunit;

/// <summary>Jobs 34-38: web view helpers, screen helpers, visual behaviours, the core toolkit, Facebook loaders.</summary>
public class HelperTests
{
	static int mark;

	static List<string> New()
	{
		var s = Engine.Printed.Skip(mark).ToList();
		mark = Engine.Printed.Count;
		return s;
	}

	static int Views { get { return Object.FindObjectsOfType(typeof(WebViewObject)).Length; } }

	static T Get<T>(string name) where T : Component { return Engine.Find(name).GetComponent<T>(); }

	static GameObject Inactive(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static void MapNoWindow()
	{
		Game.ToMap();
		while (App.Window.TutorialWindow.Instance.open)
		{
			Game.Do("tap TutorialWindow");
			Game.Do("wait 0.6");
		}
		mark = Engine.Printed.Count;
	}

	[Fact]
	public void WebViewManagerKeepsOneViewAndYamWebViewRunsItAsAJob()
	{
		MapNoWindow();
		WebViewManager.StartWebView("http://a.example/", 1, 2, 3, 4);
		WebViewManager.StartWebView("http://b.example/");
		Assert.Equal(new[] { "[webview] load http://a.example/", "[webview] margins 1 2 3 4", "[webview] visible True" }, New());
		Assert.Equal(1, Views);
		Assert.Null(WebViewManager.GetMessage());
		Assert.Equal("", Game.Do("page close"));
		Assert.Equal("close", WebViewManager.GetMessage());
		WebViewManager.ClearMessage();
		Assert.Null(WebViewManager.GetMessage());
		WebViewManager.EvaluateJS("f()");
		WebViewManager.SetVisibility(false);
		Assert.Equal(new[] { "[webview] js f()", "[webview] visible False" }, New());
		WebViewManager.EndWebView();
		Assert.Equal(0, Views);
		WebViewManager.EvaluateJS("g()"); // not started: refused
		Assert.Empty(New());

		YamWebView.CreateWebView("http://yam.example/");
		Assert.False(YamWebView.IsStarted());
		Player.Frame();
		Assert.True(YamWebView.IsStarted());
		Assert.Equal("[webview] load http://yam.example/", New()[0]);
		Assert.Equal(1, Views);
		YamWebView.DestroyWebView();
		Player.Frame();
		Assert.Equal(0, Views);
	}

	[Fact]
	public void ScreenFadesTakeHalfASecondAndTheRootFitsTheScreen()
	{
		MapNoWindow();
		var fade = Get<UITexture>("Fade");
		var cam = Get<UICamera>("Camera");
		Assert.Equal(0f, fade.alpha);
		Main.Instance.GameStartEvent(); // back to the map through a fade out and in
		Game.Do("wait 0.25");
		Assert.InRange(fade.alpha, 0.3f, 0.7f);
		Assert.False(cam.enabled);
		Assert.Equal("no enabled UICamera", Game.Do("tap MapButton"));
		Game.Do("wait 1");
		Assert.Equal(0f, fade.alpha);
		Assert.True(cam.enabled);

		var root = Get<UIRoot>("UI Root");
		Assert.Equal(UIRoot.Scaling.ConstrainedOnMobiles, root.scalingStyle);
		Assert.Equal(1136, root.manualHeight);
		Assert.Equal(new Rect(0, 0, 1, 1), Get<Camera>("Camera").rect);
		// SetDepth: the fade is ScreenEffect 400 + 90; a window's collider sits at -(500 + 10) / 100
		Assert.Equal(490, fade.depth);
		var box = Get<BoxCollider>("MessageWindow");
		Assert.Equal(-5.1f, box.center.z, 3);
		Assert.Equal(0.01f, box.size.z, 3);
	}

	[Fact]
	public void ScreenFixedLetterboxesAndTheSpriteHelpersFollowTheirSources()
	{
		Game.ToMap();
		foreach (var (h, style, want) in new[] { (1000, 0, new Rect(0, 0.0598f, 1, 0.8803f)), (1300, 0, new Rect(0.0631f, 0, 0.8738f, 1)),
			(1000, 1, new Rect(0, 0, 1, 1)), (1300, 2, new Rect(0, 0, 1, 1)) })
		{
			var go = Inactive("Fixed");
			var cam = go.AddComponent<Camera>();
			Kit.Set(go.AddComponent<NGUIScreenFixed>(), "cam", cam, "manualHeight", h, "fixedStyle", style);
			go.SetActive(true);
			Assert.Equal(want.x, cam.rect.x, 3);
			Assert.Equal(want.y, cam.rect.y, 3);
			Assert.Equal(want.width, cam.rect.width, 3);
			Assert.Equal(want.height, cam.rect.height, 3);
		}

		var ps = Inactive("Particles");
		ps.AddComponent<ParticleSystem>();
		var r = ps.AddComponent<Renderer>();
		Kit.Set(ps.AddComponent<ParticleSortingLayer>(), "sortingLayerName", "Effect", "sortingOrder", 7);
		ps.SetActive(true);
		Assert.Equal("Effect", r.sortingLayerName);
		Assert.Equal(7, r.sortingOrder);

	}

	[Fact]
	public void ATapShowsAPooledTapMarkThatGrowsThroughItsFramesAndHides()
	{
		MapNoWindow();
		var tapMark = Engine.Find("TapMark").transform;
		System.Func<List<GameObject>> marks = () => Engine.SceneObjects.Where(g => g.transform.parent == tapMark).ToList();
		Assert.Equal(5, marks().Count);
		Assert.DoesNotContain(marks(), m => m.activeSelf);
		Game.Do("tap Area02");
		var shown = marks().Where(m => m.activeSelf).ToList();
		Assert.Single(shown);
		Assert.Equal(Engine.Find("Area02").transform.position, shown[0].transform.position);
		Assert.Contains("TapMark/TapMarkAnime(Clone)  sprite=tap_1", Game.Show());
		float scale = shown[0].transform.localScale.x;
		Game.Do("wait 0.1");
		Assert.Equal("tap_3", shown[0].GetComponent<UISprite>().spriteName);
		Assert.True(shown[0].transform.localScale.x > scale);
		Game.Do("wait 0.15");
		Assert.False(shown[0].activeSelf);
		Assert.Equal(5, marks().Count);
	}

	[Fact]
	public void MapIconsAnimateAndTheHeaderSwitchesDuringASearch()
	{
		MapNoWindow();
		var catIcons = Engine.SceneObjects.Where(g => g.activeInHierarchy && g.name.StartsWith("CatLargeIcon")).Select(g => g.GetComponent<Animation>()["CatIcon"]).ToList();
		Assert.True(catIcons.Count > 1);
		Assert.All(catIcons, s => Assert.InRange(s.speed, 0.9f, 1.1f));
		Assert.True(catIcons.Select(s => s.normalizedTime).Distinct().Count() > 1);

		// a mood change flashes the status: all sprites, then one hidden per 0.05 s, then gone
		App.Archive.Enemy.LotteryNum = 1;
		Player.Frame();
		var weak = Engine.Find("MoodWeak");
		Assert.True(weak.activeSelf);
		Assert.All(new[] { 1, 2, 3 }, i => Assert.True(Get<UI2DSprite>("MoodWeakFlash" + i).enabled));
		Game.Do("wait 0.25");
		Assert.False(weak.activeSelf);

		Random.seed = 3;
		EnemyManager.Instance.CreateEnemy(DataManager.Instance.enemyData.EnemyList.Find(a => a.Id == 1));
		Game.Do("wait 0.5");
		// the advent animation's sprite shows through NGUI at the fixed size
		var advent = Engine.Find("AdventEffect");
		var ui = advent.GetComponent<UI2DSprite>();
		Assert.Equal("adventEffect", ui.sprite2D.name);
		Assert.Equal(640, ui.width);
		Assert.Equal(1136, ui.height);
		Assert.False(advent.GetComponent<SpriteRenderer>().enabled);
		advent.GetComponent<SpriteRenderer>().sprite = null;
		Player.Frame();
		Assert.Null(ui.sprite2D);
		Game.Do("wait 2");
		// the corner mark's frames follow the animated value: a value of 0 clears it
		var anime = Engine.Find("EnemyEffectCorner").GetComponent<NGUISpriteAnime>();
		var sprite = Get<UISprite>("CornerAnime");
		foreach (var (v, name) in new[] { (0.6f, "corner_anime_2"), (0f, ""), (1f, "corner_anime_2") })
		{
			anime.value = v;
			Player.Frame();
			Assert.Equal(name, sprite.spriteName);
		}
		string show = Game.Show();
		Assert.Contains("Header/HeaderBackground  sprite=header_background_advent", show);
		Assert.Contains("Header/HeaderFrame  sprite=header_frame_advent", show);
		int other = App.Archive.Enemy.AreaId == 2 ? 3 : 2;
		App.Archive.Hint.Active = true;
		App.Archive.Hint.AreaId = other;
		Game.Do("wait 0.5");
		var hint = Engine.Find("Area" + other.ToString("D2") + "/HintIcon").transform;
		Assert.True(hint.gameObject.activeInHierarchy);
		Assert.InRange(hint.localScale.x, 0.6f, 0.8f);
		Assert.InRange(hint.localPosition.x, -10f, 10f);
		Assert.NotEqual(0f, hint.localEulerAngles.z);

		App.Archive.Hint.Use = true;
		App.Archive.Hint.SetViewArea(other, true);
		Player.Frame();
		var rumor = Engine.Find("Area" + other.ToString("D2") + "/EnemyRumorIcon/Mark").GetComponent<UISprite>();
		Assert.Equal(Vector3.zero, rumor.transform.localScale);
		var seen = new List<float>();
		for (int i = 0; i < 240; i++)
		{
			Player.Frame();
			seen.Add(rumor.transform.localScale.x * rumor.alpha);
		}
		Assert.Contains(1f, seen);
		Assert.Contains(seen, s => s > 0 && s < 0.5f);

		// in its area the attack effect hides 0.1 s after each showing, a stale delay does not cut a new one
		Game.Do("tap Area" + App.Archive.Enemy.AreaId.ToString("D2"));
		Game.Do("wait 0.5");
		var attack = Engine.Find("AttackEffect");
		attack.SetActive(true);
		Game.Do("wait 0.05");
		attack.SetActive(false);
		attack.SetActive(true);
		Game.Do("wait 0.0833");
		Assert.True(attack.activeSelf);
		Game.Do("wait 0.05");
		Assert.False(attack.activeSelf);
		attack.SetActive(true);
		var scratch = Engine.Find("Scratch").GetComponent<NGUISpriteAnime>();
		foreach (var (v, name) in new[] { (0.5f, "attack_02"), (0.9f, "attack_03") })
		{
			scratch.value = v;
			Player.Frame();
			Assert.Contains("AttackEffect/Scratch  sprite=" + name, Game.Show());
		}
	}

	[Fact]
	public void CountersBounceAndTheSmallBehavioursDoTheirPart()
	{
		MapNoWindow();
		var fish = Engine.Find("FishIcon").transform;
		App.Archive.Item.AddFish(10);
		Player.Frame();
		Assert.Equal(1.1f, fish.localScale.x, 3);
		Game.Do("wait 0.1");
		Assert.True(fish.localScale.x > 1.1f);
		Game.Do("wait 0.15");
		Assert.Equal(Vector3.one, fish.localScale);
		App.Archive.Item.AddFish(10);
		Player.Frame();
		fish.GetComponent<ItemUpAnime>().Stop();
		Game.Do("wait 0.1");
		Assert.Equal(Vector3.one, fish.localScale);

		// smoke wanders inside its 20 x 20 box around where it started
		var smoke = Engine.Find("SmokeEffect").transform;
		Vector3 start = smoke.localPosition;
		var xs = new HashSet<float>();
		for (int i = 0; i < 120; i++)
		{
			Player.Frame();
			Assert.InRange(smoke.localPosition.x, start.x - 10.01f, start.x + 10.01f);
			xs.Add(smoke.localPosition.x);
		}
		Assert.True(xs.Count > 10);

		Game.Do("tap Area01");
		Game.Do("wait 0.5");
		// the hint pickup carries the hint layer with it
		var pickup = Engine.Find("HintPickup");
		var layer = Engine.Find("HintLayer");
		pickup.SetActive(true);
		Assert.True(layer.activeSelf);
		pickup.SetActive(false);
		Assert.False(layer.activeSelf);

		// a caught cat's vanish clip ends with AnimeEvent.Inactive: it hides on the next update
		var cat = Engine.SceneObjects.First(g => g.name.StartsWith("Cat_") && g.activeInHierarchy);
		Game.Do("tap " + Engine.PathOf(cat));
		cat.SendMessage("Inactive");
		Assert.True(cat.activeSelf);
		Player.Frame();
		Assert.False(cat.activeSelf);

		// the setting switch's texture follows on / off
		Game.Do("tap SettingButton");
		Game.Do("wait 1.2");
		var sw = Engine.Find("SettingSound");
		sw.GetComponent<App.Utility.OnOffButton>().TextureUpdate(false);
		Assert.Equal("setting_sound_tex_off", sw.GetComponentInChildren<UITexture>().mainTexture.name);
		sw.GetComponent<App.Utility.OnOffButton>().TextureUpdate(true);
		Assert.Contains("SettingSound/Tex  texture=setting_sound_tex_on", Game.Show());
	}

	class Host : MonoBehaviour { }

	class Solo : Singleton<Solo> { }

	class Quiet : StaticBehaviour<Quiet> { }

	[Fact]
	public void TheCoreToolkitPoolsObjectsAndComputesItsHelpers()
	{
		Player.Start("Debug");
		var parent = new GameObject("Parent") { layer = 5 };
		var prefab = Kit.Prefab(new GameObject("Prefab"));
		prefab.transform.localPosition = new Vector3(3, 4, 0);
		prefab.transform.localScale = new Vector3(2, 2, 2);
		GameObject one = Tools.CreateObject(prefab, parent);
		Assert.Equal(parent.transform, one.transform.parent);
		Assert.Equal(5, one.layer);
		Assert.Equal(Vector3.zero, one.transform.localPosition);
		Assert.Equal(Vector3.one, one.transform.localScale);

		List<GameObject> pool = null;
		GameObject a = Tools.UseObject(prefab, parent, ref pool);
		GameObject b = Tools.UseObject(prefab, parent, ref pool);
		Assert.NotSame(a, b);
		a.SetActive(false);
		Assert.Same(a, Tools.UseObject(prefab, parent, ref pool));
		Object.DestroyImmediate(b);
		Assert.Equal(new[] { a }, Tools.ActiveObject(pool));
		Tools.CreateObject(prefab, parent, ref pool);
		Assert.Equal(3, pool.Count);
		Assert.Single(Tools.ActiveObject(pool));

		Assert.Equal(new Color(1, 0, 0), Tools.GetRGBColorFromHSV(0, 1, 1));
		Assert.Equal(new Color(0, 1, 0.5f), Tools.GetRGBColorFromHSV(150, 1, 1));
		Assert.Equal(new Color(0.5f, 0, 1), Tools.GetRGBColorFromHSV(270, 1, 1));
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f), Tools.GetRGBColorFromHSV(90, 0, 0.4f));
		Assert.Equal(0f, Tools.LookAt2D(Vector2.zero, new Vector2(0, 5)), 3);
		Assert.Equal(270f, Tools.LookAt2D(Vector2.zero, new Vector2(5, 0)), 3);
		Assert.Equal(90f, Tools.LookAt2D(new Vector2(1, 1), new Vector2(-4, 1)), 3);
		Assert.Equal(new Vector2(0.6f, -0.8f), Tools.FromTargetToVector2D(new Vector2(1, 1), new Vector2(4, -3)));

		Random.seed = 5;
		var ints = Enumerable.Range(0, 200).Select(i => Tools.Random.Int(2, 4)).ToList();
		Assert.Equal(new[] { 2, 3 }, ints.Distinct().OrderBy(i => i));
		Assert.All(Enumerable.Range(0, 50), i => Assert.InRange(Tools.Random.Float(-1, 1), -1f, 1f));
		Assert.Equal(2, Enumerable.Range(0, 50).Select(i => Tools.Random.Bool()).Distinct().Count());

		bool called = false;
		var host = parent.AddComponent<Host>();
		host.StartCoroutine(Tools.Coroutine.Delay(0.2f, () => called = true));
		Game.Do("wait 0.15");
		Assert.False(called);
		Game.Do("wait 0.1");
		Assert.True(called);

		var sr = parent.AddComponent<SpriteRenderer>();
		sr.color = new Color(0.2f, 0.4f, 0.6f, 1);
		sr.SetAlpha(0.5f);
		sr.AddAlpha(0.25f);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.75f), sr.color);
		parent.transform.SetLocalScale(1, 2, 3);
		Assert.Equal(new Vector3(1, 2, 3), parent.transform.localScale);
		Assert.Equal(new[] { 3, 1, 2 }, new List<int> { 3, 1, 3, 2, 1 }.Distinct());

		string text = "猫 cat 123";
		string secret = Crypto.Encrypt(text);
		Assert.NotEqual(text, secret);
		Assert.Equal(secret, Crypto.Encrypt(text));
		Assert.Equal(text, Crypto.Decrypt(secret));

		var first = parent.AddComponent<Solo>();
		Assert.Same(first, Singleton<Solo>.Instance);
		var second = new GameObject("Second").AddComponent<Solo>();
		Assert.Same(second, Singleton<Solo>.Instance);
		var quiet = new GameObject("Quiet").AddComponent<Quiet>();
		Assert.Same(quiet, typeof(StaticBehaviour<Quiet>).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
	}

	[Fact]
	public void TheCapturesFacebookShareGoesThroughTheAndroidLoader()
	{
		MapNoWindow();
		Assert.NotNull(Object.FindObjectsOfType(typeof(Facebook.AndroidFacebookLoader)).SingleOrDefault());
		App.Archive.Enemy.Id = 1; // the monster just caught
		Engine.Find("GetEnemy").GetComponent<GetEnemy>().FacebookPostEvent();
		Player.Frame();
		var lines = New();
		Assert.Contains(lines, l => l.StartsWith("[facebook] feed"));
		Assert.NotNull(Engine.Find("UnityFacebookSDKPlugin").GetComponent<Facebook.AndroidFacebook>());
		var name = typeof(Facebook.CanvasFacebookLoader).GetProperty("className", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Assert.Equal("CanvasFacebook", name.GetValue(new GameObject("Canvas").AddComponent<Facebook.CanvasFacebookLoader>()));
	}
}
