/*
 * Checks three engine behaviours through the game classes that rely on them. Main's transition
 * chain changes status only after the fade out and accepts input only after the fade in. A
 * window's open callback fires only once its opening tween has finished. The area's cat pool gives
 * each clone a sprite wrapper under that clone's own transform. Each test boots fresh to the map
 * through Game.ToMap and advances time with host wait commands.
 */
using System.Collections.Generic;
using System.Reflection;
using App;
using App.Window;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The engine rules the game rests on, each through the game class that uses it.</summary>
public class EngineRulesTests
{
	[Fact]
	public void MainsTransitionChainWaitsForTheFadeOutThenTheFadeIn()
	{
		Game.ToMap();
		Main.Instance.OpenNoteEvent();
		Player.Frame();
		Main.Instance.GameStartEvent();
		Game.Do("wait 0.3");
		// At 0.3 s the fade out has not ended, so the status is still Note and taps are refused.
		Assert.Equal(Main.Status.Note, Main.Instance.status);
		Assert.Equal("no enabled UICamera", Game.Do("tap MapButton").Trim());
		Game.Do("wait 0.3");
		Assert.Equal(Main.Status.Map, Main.Instance.status);
		Game.Do("wait 0.6");
		Assert.Equal("", Game.Do("tap MapButton").Trim());
	}

	[Fact]
	public void AWindowsCallbackRunsWhenItsOpeningTweenFinishes()
	{
		Game.ToMap();
		bool opened = false;
		QuitWindow.Instance.Open(() => opened = true);
		Game.Do("wait 0.1");
		Assert.True(QuitWindow.Instance.open);
		Assert.False(opened);
		Game.Do("wait 0.2");
		Assert.True(opened);
	}

	[Fact]
	public void TheAreaCatPoolClonesTheCatPrefabWithItsOwnInnerReferences()
	{
		Game.ToMap();
		Game.Do("tap Area01");
		Game.Do("wait 0.5");
		// Reads the area's private pool by reflection; opening Area01 fills it with 20 cats.
		var cats = (List<Cat>)typeof(AreaController).GetField("catList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AreaController.Instance);
		Assert.Equal(20, cats.Count);
		FieldInfo wrapField = typeof(Cat).GetField("spriteWrap", BindingFlags.Instance | BindingFlags.NonPublic);
		var wraps = new HashSet<GameObject>();
		foreach (Cat cat in cats)
		{
			var wrap = (GameObject)wrapField.GetValue(cat);
			Assert.True(wraps.Add(wrap));
			Transform t = wrap.transform;
			while (t != null && t != cat.transform)
			{
				t = t.parent;
			}
			Assert.Equal(cat.transform, t);
		}
	}
}
