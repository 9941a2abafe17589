// Stands in for UnityEngine's static services and small types: Time, Screen, Input, Debug, Application, Handheld, SystemInfo, AndroidJavaClass, attributes, GUIContent.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	// Game time; both clocks advance by Engine.Step's dt.
	public static class Time
	{
		internal static double now;

		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
		/// <summary>
		/// This equals game time in this stub, while in Unity it follows real elapsed time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)now; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed here, while Unity reports the actual screen or window size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		internal Touch(int fingerId, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.phase = phase;
			position = Vector2.zero;
		}

		public int fingerId { get; }
		public TouchPhase phase { get; }
		public Vector2 position { get; }
	}

	// The Set* calls give the input of the next Engine.Step only (the mouse position stays).
	public static class Input
	{
		static int touches_;
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static Vector3 mouse;
		static bool mouseDown;

		public static Touch[] touches
		{
			get
			{
				Touch[] t = new Touch[touches_];
				// Every touch has position zero and phase Began, while Unity reports each touch's
				// real position and phase.
				for (int i = 0; i < t.Length; i++) t[i] = new Touch(i, TouchPhase.Began);
				return t;
			}
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static void SetTouchCount(int n) { touches_ = n; }
		public static void SetKeyUp(KeyCode key) { keysUp.Add(key); }

		public static void SetMouse(Vector3 position, bool buttonDown)
		{
			mouse = position;
			mouseDown = buttonDown;
		}

		internal static void EndFrame()
		{
			touches_ = 0;
			keysUp.Clear();
			mouseDown = false;
		}

		internal static void Clear()
		{
			EndFrame();
			mouse = Vector3.zero;
		}
	}

	// Log is silent unless the environment has UNITY_LOG=1; warnings and errors always go to stderr.
	public static class Debug
	{
		static readonly bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

		public static bool isDebugBuild { get; set; } = true;

		public static void Log(object message)
		{
			if (verbose) Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

		public static void LogError(object message, Object context) { LogError(message); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
	}

	public static class Application
	{
		/// <summary>
		/// This is always Android, whatever the host is.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static int targetFrameRate { get; set; } = -1;

		// Done at the end of the current Engine.Step.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void OpenURL(string url) { Engine.Print("[url] " + url); }

		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Print("[vibrate]"); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19 (KOT49H)"; } }
	}

	public class AndroidJavaClass : IDisposable
	{
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		/// <summary>
		/// This prints the call and its arguments and does not call into Java as Unity does on
		/// Android.
		/// </summary>
		public void CallStatic(string methodName, params object[] args)
		{
			string[] parts = new string[args == null ? 0 : args.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				object a = args[i];
				parts[i] = a == null ? "null" : a is IFormattable ? ((IFormattable)a).ToString(null, CultureInfo.InvariantCulture) : a.ToString();
			}
			Engine.Print("[android] " + className + "." + methodName + "(" + string.Join(", ", parts) + ")");
		}

		public void Dispose() { }
	}

	public class GUIContent
	{
		public string text;
		public string tooltip;

		public GUIContent() : this("", "") { }
		public GUIContent(string text) : this(text, "") { }

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }
}
