using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

/// <summary>Starts the game as a player would, from Boot with no save on the phone.</summary>
public static class Game
{
	/// <summary>Boot's save paths: the phone's internal and SD-card app folders.</summary>
	public static readonly string LocalFile = BootPath("LocalFilePath");
	public static readonly string SDCardFile = BootPath("SDCardFilePath");

	static string BootPath(string field)
	{
		return (string)typeof(App.Boot).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	public static void DeleteSaves()
	{
		foreach (string file in new[] { LocalFile, SDCardFile })
		{
			if (File.Exists(file))
			{
				File.Delete(file);
			}
		}
	}

	/// <summary>A first boot: Boot, Main, the title message and the consent prompt.</summary>
	public static void Boot()
	{
		DeleteSaves();
		Core.Archive.DeleteAll();
		Random.seed = 1;
		Player.Start();
		Do("wait 4");
	}

	/// <summary>A first boot through the consent prompt and Start to the map.</summary>
	public static void ToMap()
	{
		Boot();
		Do("tap ConsentYes");
		Do("wait 1");
		Do("tap StartButton");
		Do("wait 2");
	}

	/// <summary>Runs a host command; no exception may have been thrown in the game.</summary>
	public static string Do(string command)
	{
		string output = Player.Do(command);
		Assert.Empty(Engine.Exceptions);
		return output;
	}

	public static string Show()
	{
		return Do("show");
	}

	/// <summary>Everything the game printed since it started.</summary>
	public static string Printed()
	{
		return string.Join("\n", Engine.Printed);
	}

	/// <summary>Closes the tutorials that open one after another (an open window pauses the game).</summary>
	public static void CloseTutorials()
	{
		for (int i = 0; i < 12 && App.Window.TutorialWindow.Instance.open; i++)
		{
			Do("wait 0.6");
			Do("tap TutorialWindow");
			Do("wait 0.5");
		}
		Assert.False(App.Window.TutorialWindow.Instance.open);
	}
}
