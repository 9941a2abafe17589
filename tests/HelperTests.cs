/*
 * Exercises the helpers around the game: the web view managers, the screen fade and viewport
 * fitting, small visual behaviours on the map, the core toolkit's pooling, colour, angle, random,
 * coroutine and singleton helpers, and the share loader. Most tests start through MapNoWindow.
 * They then read the game's printed output with New, so each check sees only what its own step
 * printed. Components whose private fields must be set are built on inactive objects and filled
 * through Kit.Set before activation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App;
using Core;
using Core.Extend;
using Host;
using UnityEngine;
using Xunit;

/// <summary>Jobs 34-38: web view helpers, screen helpers, visual behaviours, the core toolkit, Facebook loaders.</summary>
public class HelperTests
{
	/// <summary>
	/// Count of Engine.Printed lines already consumed; New and MapNoWindow move it forward.
	/// </summary>
	static int mark;

	/// <summary>
	/// Takes the lines printed after mark and moves mark to the end, so a second call with nothing
	/// printed in between returns an empty list, as the refused EvaluateJS check relies on.
	/// </summary>
	static List<string> New()
	{
		var s = Engine.Printed.Skip(mark).ToList();
		mark = Engine.Printed.Count;
		return s;
	}

	/// <summary>
	/// Number of live WebViewObject instances in the scene; proves there is one view at a time and
	/// none after teardown.
	/// </summary>
	static int Views { get { return Object.FindObjectsOfType(typeof(WebViewObject)).Length; } }

	static T Get<T>(string name) where T : Component { return Engine.Find(name).GetComponent<T>(); }

	static GameObject Inactive(string name) // fields are set before its Awake
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Boots to the map, closes the opening tutorials and resets mark so New sees only the test
	/// body's output.
	/// </summary>
	static void MapNoWindow()
	{
		Game.ToMap();
		Game.CloseTutorials();
		mark = Engine.Printed.Count;
	}

	[Fact]
	public void WebViewManagerKeepsOneViewAndYamWebViewRunsItAsAJob()
	{
		MapNoWindow();
		// The second start, made while a view is running, prints nothing, so the expected output
		// holds only the first URL and its margins.
		WebViewManager.StartWebView("http://a.example/", 1, 2, 3, 4);
		WebViewManager.StartWebView("http://b.example/");
		Assert.Equal(new[] { "[webview] load http://a.example/", "[webview] margins 1 2 3 4", "[webview] visible True" }, New());
		Assert.Equal(1, Views);
		// The host 'page close' command sends a message from the page; the manager keeps it until
		// ClearMessage.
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

		// The view is created as a job on the next frame, so IsStarted is false until Player.Frame
		// runs; the 100 shows up as the bottom margin, and only the first two printed lines are
		// compared.
		YamWebView.CreateWebView("http://yam.example/", true, 100);
		Assert.False(YamWebView.IsStarted());
		Player.Frame();
		Assert.True(YamWebView.IsStarted());
		Assert.Equal(new[] { "[webview] load http://yam.example/", "[webview] margins 0 0 0 100" }, New().Take(2));
		Assert.Equal(1, Views);
		YamWebView.DestroyWebView();
		// Destruction also takes a frame before the view count drops to zero.
		Player.Frame();
		Assert.Equal(0, Views);
	}

	[Fact]
	public void ScreenFadesTakeHalfASecondAndTheRootAndDepthsFitTheScreen()
	{
		MapNoWindow();
		var fade = Get<UITexture>("Fade");
		var cam = Get<UICamera>("Camera");
		Assert.Equal(0f, fade.alpha);
		Main.Instance.GameStartEvent(); // back to the map through a fade out and in
		Game.Do("wait 0.25");
		// At 0.25 s the half-second fade out is about halfway, so alpha sits between 0.3 and 0.7
		// and the disabled UI camera refuses taps.
		Assert.InRange(fade.alpha, 0.3f, 0.7f);
		Assert.False(cam.enabled);
		Assert.Equal("no enabled UICamera", Game.Do("tap MapButton"));
		// After another second both halves are done: alpha is back at 0 and the camera takes input
		// again.
		Game.Do("wait 1");
		Assert.Equal(0f, fade.alpha);
		Assert.True(cam.enabled);

		var root = Get<UIRoot>("UI Root");
		Assert.Equal((UIRoot.Scaling.ConstrainedOnMobiles, 1136), (root.scalingStyle, root.manualHeight));
		Assert.Equal(new Rect(0, 0, 1, 1), Get<Camera>("Camera").rect);
		// SetDepth: the fade is ScreenEffect 400 + 90; a window's collider sits at -(500 + 10) / 100
		Assert.Equal(490, fade.depth);
		var box = Get<BoxCollider>("MessageWindow");
		Assert.Equal((-5.1f, 0.01f), (box.center.z, box.size.z));

		// other screen shapes: letterboxed, or bars only on the fixed side
		foreach (var (h, style, want) in new[] { (1000, 0, new[] { 0, 0.06f, 1, 0.88f }), (1300, 0, new[] { 0.063f, 0, 0.874f, 1 }),
			(1000, 1, new[] { 0f, 0, 1, 1 }), (1300, 2, new[] { 0f, 0, 1, 1 }) })
		{
			// Each case sets cam, manualHeight and fixedStyle before activation, then reads the
			// viewport rect rounded to three places: height 1000 with style 0 gives y 0.06 and
			// height 0.88, 1300 with style 0 gives x 0.063 and width 0.874, and styles 1 and 2
			// keep the full rect.
			var go = Inactive("Fixed");
			var lens = go.AddComponent<Camera>();
			Kit.Set(go.AddComponent<NGUIScreenFixed>(), "cam", lens, "manualHeight", h, "fixedStyle", style);
			go.SetActive(true);
			Rect c = lens.rect;
			Assert.Equal(want, new[] { c.x, c.y, c.width, c.height }.Select(f => (float)System.Math.Round(f, 3)));
		}

		// ParticleSortingLayer copies its layer name and order onto the Renderer when the object
		// is activated.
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
		// The pool holds five marks under TapMark, all hidden before any tap.
		Assert.Equal(5, marks().Count);
		Assert.DoesNotContain(marks(), m => m.activeSelf);
		Game.Do("tap Area02");
		// One tap activates exactly one mark, placed at the tapped object's position and starting
		// on sprite tap_1.
		var shown = marks().Where(m => m.activeSelf).ToList();
		Assert.Single(shown);
		Assert.Equal(Engine.Find("Area02").transform.position, shown[0].transform.position);
		Assert.Contains("TapMark/TapMarkAnime(Clone)  sprite=tap_1", Game.Show());
		float scale = shown[0].transform.localScale.x;
		// After 0.1 s the mark is on frame tap_3 and has grown; by 0.25 s in total it has hidden
		// itself again.
		Game.Do("wait 0.1");
		Assert.Equal("tap_3", shown[0].GetComponent<UISprite>().spriteName);
		Assert.True(shown[0].transform.localScale.x > scale);
		Game.Do("wait 0.15");
		Assert.False(shown[0].activeSelf);
	}

	[Fact]
	public void MapIconsAnimateAndTheHeaderSwitchesDuringASearch()
	{
		MapNoWindow();
		// Collects the CatIcon animation state of each visible large cat icon; speeds within
		// 0.9-1.1 and differing times keep the icons out of step.
		var catIcons = Engine.SceneObjects.Where(g => g.activeInHierarchy && g.name.StartsWith("CatLargeIcon")).Select(g => g.GetComponent<Animation>()["CatIcon"]).ToList();
		Assert.True(catIcons.Count > 1);
		Assert.All(catIcons, s => Assert.InRange(s.speed, 0.9f, 1.1f));
		Assert.True(catIcons.Select(s => s.normalizedTime).Distinct().Count() > 1);

		// a mood change flashes the status: all sprites, then one hidden per 0.05 s, then gone
		App.Archive.Enemy.LotteryNum = 1;
		// One frame after LotteryNum changes, MoodWeak is up with all three flash sprites enabled,
		// and within 0.25 s it is gone.
		Player.Frame();
		var weak = Engine.Find("MoodWeak");
		Assert.True(weak.activeSelf);
		Assert.All(new[] { 1, 2, 3 }, i => Assert.True(Get<UI2DSprite>("MoodWeakFlash" + i).enabled));
		Game.Do("wait 0.25");
		Assert.False(weak.activeSelf);

		// A fixed seed makes CreateEnemy's random choices repeat from run to run.
		Random.seed = 3;
		EnemyManager.Instance.CreateEnemy(DataManager.Instance.enemyData.EnemyList.Find(a => a.Id == 1));
		Game.Do("wait 0.5");
		// the advent animation's sprite shows through NGUI at the fixed size
		var advent = Engine.Find("AdventEffect");
		var ui = advent.GetComponent<UI2DSprite>();
		Assert.Equal("adventEffect", ui.sprite2D.name);
		Assert.Equal((640, 1136), (ui.width, ui.height));
		Assert.False(advent.GetComponent<SpriteRenderer>().enabled);
		Game.Do("wait 2");
		string show = Game.Show();
		// Once the advent effect has played out, the header frame uses its advent sprite and the
		// corner effect is shown.
		Assert.Contains("Header/HeaderFrame  sprite=header_frame_advent", show);
		Assert.Contains("Effects/EnemyEffectCorner", show);
		// Area 2 unless the monster is there, in which case area 3.
		int other = App.Archive.Enemy.AreaId == 2 ? 3 : 2;
		App.Archive.Hint.Active = true; // a hint in another area
		App.Archive.Hint.AreaId = other;
		Game.Do("wait 0.5");
		// The hint icon there is visible, pulsing at a scale between 0.6 and 0.8 and rotated away
		// from zero.
		var hint = Engine.Find("Area" + other.ToString("D2") + "/HintIcon").transform;
		Assert.True(hint.gameObject.activeInHierarchy);
		Assert.InRange(hint.localScale.x, 0.6f, 0.8f);
		Assert.NotEqual(0f, hint.localEulerAngles.z);

		App.Archive.Hint.Use = true;
		App.Archive.Hint.SetViewArea(other, true);
		Player.Frame();
		var rumor = Engine.Find("Area" + other.ToString("D2") + "/EnemyRumorIcon/Mark").GetComponent<UISprite>();
		Assert.Equal(Vector3.zero, rumor.transform.localScale);
		// Over 240 frames the rumor mark grows from zero scale to full size and opacity (scale
		// times alpha reaches 1) and passes through partial values on the way.
		var seen = Enumerable.Range(0, 240).Select(i => { Player.Frame(); return rumor.transform.localScale.x * rumor.alpha; }).ToList();
		Assert.Contains(1f, seen);
		Assert.Contains(seen, s => s > 0 && s < 0.5f);

		// in its area the attack effect hides 0.1 s after each showing, a stale delay does not cut a new one
		Game.Do("tap Area" + App.Archive.Enemy.AreaId.ToString("D2"));
		Game.Do("wait 0.5");
		var attack = Engine.Find("AttackEffect");
		// The effect is shown, then hidden and shown again after 0.05 s. At 0.1333 s from the
		// first showing, its 0.1 s delay would already have passed, yet the effect is still up;
		// 0.05 s later, past 0.1 s from the second showing, it is hidden.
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
		// Values 0.2, 0.5 and 0.9 select attack_01, attack_02 and attack_03.
		foreach (var (v, name) in new[] { (0.2f, "attack_01"), (0.5f, "attack_02"), (0.9f, "attack_03"), (0f, "") })
		{
			scratch.value = v; // the effect's clip animates it from 0 to 1; 0 clears the sprite
			Player.Frame();
			Assert.Equal(name, scratch.GetComponent<UISprite>().spriteName);
		}
	}

	[Fact]
	public void CountersBounceAndTheSmallBehavioursDoTheirPart()
	{
		MapNoWindow();
		var fish = Engine.Find("FishIcon").transform;
		// Adding fish bounces the counter icon: scale 1.1 on the next frame, larger at 0.1 s, back
		// to 1 by 0.25 s.
		App.Archive.Item.AddFish(10);
		Player.Frame();
		Assert.Equal(1.1f, fish.localScale.x, 3);
		Game.Do("wait 0.1");
		Assert.True(fish.localScale.x > 1.1f);
		Game.Do("wait 0.15");
		Assert.Equal(Vector3.one, fish.localScale);

		// smoke wanders inside its 20 x 20 box around where the scene placed it (the origin)
		var smoke = Engine.Find("SmokeEffect").transform;
		// Over 120 frames every x stays within ±10, with a little room for float error, and more
		// than ten distinct values show it keeps moving.
		var xs = Enumerable.Range(0, 120).Select(i => { Player.Frame(); return smoke.localPosition.x; }).ToList();
		Assert.All(xs, x => Assert.InRange(x, -10.01f, 10.01f));
		Assert.True(xs.Distinct().Count() > 10);

		Game.Do("tap Area01");
		Game.Do("wait 0.5");
		// the hint pickup carries the hint layer with it
		var pickup = Engine.Find("HintPickup");
		var layer = Engine.Find("HintLayer");
		// HintLayer follows the pickup's active state both on and off.
		pickup.SetActive(true);
		Assert.True(layer.activeSelf);
		pickup.SetActive(false);
		Assert.False(layer.activeSelf);

		// a caught cat's vanish clip ends with AnimeEvent.Inactive: it hides on the next update
		var cat = Engine.SceneObjects.First(g => g.name.StartsWith("Cat_") && g.activeInHierarchy);
		// The test sends Inactive itself after the tap; the cat stays active until the next frame.
		Game.Do("tap " + Engine.PathOf(cat));
		cat.SendMessage("Inactive");
		Assert.True(cat.activeSelf);
		Player.Frame();
		Assert.False(cat.activeSelf);

		// the setting switch's texture follows on / off
		Game.Do("tap SettingButton");
		Game.Do("wait 1.2");
		var sw = Engine.Find("SettingSound");
		// TextureUpdate(false) sets the off texture and true sets the on one, read back through
		// the show dump.
		sw.GetComponent<App.Utility.OnOffButton>().TextureUpdate(false);
		Assert.Equal("setting_sound_tex_off", sw.GetComponentInChildren<UITexture>().mainTexture.name);
		sw.GetComponent<App.Utility.OnOffButton>().TextureUpdate(true);
		Assert.Contains("SettingSound/Tex  texture=setting_sound_tex_on", Game.Show());
	}

	/// <summary>
	/// Bare component used only to run a coroutine.
	/// </summary>
	class Host : MonoBehaviour { }

	/// <summary>
	/// Minimal subclasses to test the base classes' instance bookkeeping.
	/// </summary>
	class Solo : Singleton<Solo> { }

	class Quiet : StaticBehaviour<Quiet> { }

	[Fact]
	public void TheCoreToolkitPoolsObjectsAndComputesItsHelpers()
	{
		Player.Start("Debug");
		var parent = new GameObject("Parent") { layer = 5 };
		// The prefab gets position (3,4,0) and scale 2 so the check proves CreateObject parents
		// the clone, gives it the parent's layer 5, and resets it to zero position and unit scale.
		var prefab = Kit.Prefab(new GameObject("Prefab"));
		prefab.transform.localPosition = new Vector3(3, 4, 0);
		prefab.transform.localScale = new Vector3(2, 2, 2);
		GameObject one = Tools.CreateObject(prefab, parent);
		Assert.Equal((parent.transform, 5, Vector3.zero, Vector3.one), (one.transform.parent, one.layer, one.transform.localPosition, one.transform.localScale));

		List<GameObject> pool = null;
		// With no inactive entry in the pool UseObject makes a new object, so a and b differ; once
		// a is deactivated the next call reuses it.
		GameObject a = Tools.UseObject(prefab, parent, ref pool);
		GameObject b = Tools.UseObject(prefab, parent, ref pool);
		Assert.NotSame(a, b);
		a.SetActive(false);
		Assert.Same(a, Tools.UseObject(prefab, parent, ref pool));
		Object.DestroyImmediate(b);
		// The destroyed b no longer appears among the active objects.
		Assert.Equal(new[] { a }, Tools.ActiveObject(pool));
		Tools.CreateObject(prefab, parent, ref pool);
		Assert.Equal(3, pool.Count);
		Assert.Single(Tools.ActiveObject(pool));

		// Hue is in degrees: 0 gives red and 150 gives (0,1,0.5); zero saturation gives grey at
		// the value, 0.4.
		Assert.Equal(new Color(1, 0, 0), Tools.GetRGBColorFromHSV(0, 1, 1));
		Assert.Equal(new Color(0, 1, 0.5f), Tools.GetRGBColorFromHSV(150, 1, 1));
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f), Tools.GetRGBColorFromHSV(90, 0, 0.4f));
		// The angle is measured from straight up: a target above gives 0 and one to the right
		// gives 270.
		Assert.Equal(0f, Tools.LookAt2D(Vector2.zero, new Vector2(0, 5)), 3);
		Assert.Equal(270f, Tools.LookAt2D(Vector2.zero, new Vector2(5, 0)), 3);
		// The unit vector from (1,1) to (4,-3): the difference (3,-4) has length 5, so (0.6,-0.8).
		Assert.Equal(new Vector2(0.6f, -0.8f), Tools.FromTargetToVector2D(new Vector2(1, 1), new Vector2(4, -3)));

		Random.seed = 5;
		// Over 200 draws Int(2,4) yields only 2 and 3, so the upper bound is excluded; Bool yields
		// both values within 50 draws.
		Assert.Equal(new[] { 2, 3 }, Enumerable.Range(0, 200).Select(i => Tools.Random.Int(2, 4)).Distinct().OrderBy(i => i));
		Assert.Equal(2, Enumerable.Range(0, 50).Select(i => Tools.Random.Bool()).Distinct().Count());

		bool called = false;
		var host = parent.AddComponent<Host>();
		// The action runs once 0.2 s have passed: not yet at 0.15 s, done by 0.25 s.
		host.StartCoroutine(Tools.Coroutine.Delay(0.2f, () => called = true));
		Game.Do("wait 0.15");
		Assert.False(called);
		Game.Do("wait 0.1");
		Assert.True(called);

		var sr = parent.AddComponent<SpriteRenderer>();
		sr.color = new Color(0.2f, 0.4f, 0.6f, 1);
		// SetAlpha sets alpha to 0.5 and AddAlpha adds 0.25, leaving RGB unchanged: 0.75 in all.
		sr.SetAlpha(0.5f);
		sr.AddAlpha(0.25f);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.75f), sr.color);
		parent.transform.SetLocalScale(1, 2, 3);
		Assert.Equal(new Vector3(1, 2, 3), parent.transform.localScale);
		// First occurrences are kept in order: 3,1,3,2,1 becomes 3,1,2.
		Assert.Equal(new[] { 3, 1, 2 }, new List<int> { 3, 1, 3, 2, 1 }.Distinct());

		string text = "猫 cat 123";
		// A round trip with non-ASCII text checks that Decrypt undoes Encrypt.
		string secret = Crypto.Encrypt(text);
		Assert.Equal(text, Crypto.Decrypt(secret));

		// Singleton's Instance follows the latest added component, so the second Solo replaces the
		// first; StaticBehaviour keeps its own in a private static field, read by reflection.
		var first = parent.AddComponent<Solo>();
		Assert.Same(first, Singleton<Solo>.Instance);
		var second = new GameObject("Second").AddComponent<Solo>();
		Assert.Same(second, Singleton<Solo>.Instance);
		var quiet = new GameObject("Quiet").AddComponent<Quiet>();
		Assert.Same(quiet, typeof(StaticBehaviour<Quiet>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
	}

	[Fact]
	public void TheCapturesFacebookShareGoesThroughTheAndroidLoader()
	{
		MapNoWindow();
		// Exactly one Android loader exists; the share from the capture screen prints its feed
		// line on the next frame and leaves the plugin object carrying AndroidFacebook.
		Assert.NotNull(Object.FindObjectsOfType(typeof(Facebook.AndroidFacebookLoader)).SingleOrDefault());
		App.Archive.Enemy.Id = 1; // the monster just caught
		Engine.Find("GetEnemy").GetComponent<GetEnemy>().FacebookPostEvent();
		Player.Frame();
		Assert.Contains(New(), l => l.StartsWith("[facebook] feed"));
		Assert.NotNull(Engine.Find("UnityFacebookSDKPlugin").GetComponent<Facebook.AndroidFacebook>());
		// The canvas loader reports its private className as CanvasFacebook.
		var canvas = new GameObject("Canvas").AddComponent<Facebook.CanvasFacebookLoader>();
		Assert.Equal("CanvasFacebook", canvas.GetType().GetProperty("className", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(canvas));
	}
}
