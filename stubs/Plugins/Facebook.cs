// Stands in for the Facebook Unity SDK: FB, FBResult, FacebookDelegate, Facebook.IFacebook, AndroidFacebook, FBComponentFactory.
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
		internal IFacebook Fb { get { return fb; } }
	}

	public abstract class RemoteFacebookLoader : MonoBehaviour
	{
		protected abstract string className { get; }
	}

	static IFacebook impl;

	// From a compiled loader in the scene, else the Android one.
	static IFacebook Impl
	{
		// This works without FB.Init having been called and ignores the running platform, unlike
		// the Facebook SDK, which needs Init first and loads the implementation for the platform.
		get
		{
			UnityEngine.Object o = impl as UnityEngine.Object;
			if (impl == null || (!ReferenceEquals(o, null) && o == null))
			{
				impl = null;
				foreach (CompiledFacebookLoader l in (CompiledFacebookLoader[])UnityEngine.Object.FindObjectsOfType(typeof(CompiledFacebookLoader)))
				{
					impl = l.Fb;
					break;
				}
				if (impl == null) impl = FBComponentFactory.GetComponent<AndroidFacebook>();
			}
			return impl;
		}
	}

	public static bool IsLoggedIn { get { return Impl.IsLoggedIn; } }

	public static void Init(Action onInitComplete) { Impl.Init(onInitComplete); }

	public static void Login(string scope, FacebookDelegate callback) { Impl.Login(scope, callback); }

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Impl.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties, callback);
	}
}

namespace Facebook
{
	public interface IFacebook
	{
		bool IsLoggedIn { get; }
		void Init(Action onInitComplete);
		void Login(string scope, FacebookDelegate callback);
		void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
			string picture, string mediaSource, string actionName, string actionLink, string reference,
			Dictionary<string, string[]> properties, FacebookDelegate callback);
	}

	// Init and login succeed at once; a feed prints and succeeds.
	public class AndroidFacebook : MonoBehaviour, IFacebook
	{
		bool loggedIn;

		public bool IsLoggedIn { get { return loggedIn; } }

		public void Init(Action onInitComplete)
		{
			Engine.Print("[facebook] init");
			if (onInitComplete != null) onInitComplete();
		}

		public void Login(string scope, FacebookDelegate callback)
		{
			// The scope is only printed: no permission dialog appears, and any scope logs in.
			loggedIn = true;
			Engine.Print("[facebook] login " + scope);
			if (callback != null) callback(new FBResult("{}"));
		}

		public void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
			string picture, string mediaSource, string actionName, string actionLink, string reference,
			Dictionary<string, string[]> properties, FacebookDelegate callback)
		{
			Engine.Print("[facebook] feed " + linkName + " " + linkDescription);
			if (callback != null) callback(new FBResult("{}"));
		}
	}

	public static class FBComponentFactory
	{
		static GameObject host;

		public static T GetComponent<T>() where T : MonoBehaviour
		{
			if (host == null) host = new GameObject("UnityFacebookSDKPlugin");
			T comp = host.GetComponent<T>();
			if (comp == null) comp = host.AddComponent<T>();
			return comp;
		}
	}
}
