// Stands in for the small plug-ins: SocialConector (Twitter/LINE), GoogleAnalytics, GameFeat ads, and the Noise/Grayscale image effects.
using UnityEngine;

public static class SocialConector
{
	public enum ServiceType { TWITTER, LINE }

	public static void PostMessage(ServiceType type, string message)
	{
		Engine.Print((type == ServiceType.TWITTER ? "[twitter] " : "[line] ") + message);
	}
}

public class GoogleAnalytics
{
	static GoogleAnalytics _instance;

	public static GoogleAnalytics instance
	{
		get
		{
			if (_instance == null) _instance = new GoogleAnalytics();
			return _instance;
		}
	}

	public void LogScreen(string title) { Engine.Print("[analytics] " + title); }
}

public static class GameFeatObserver
{
	public static void View() { Engine.Print("[ad] view"); }
}

public class NoiseEffect : MonoBehaviour { }

public class GrayscaleEffect : MonoBehaviour { }
