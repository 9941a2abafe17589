// The Unity player's part: starts a scene, steps frames (real time or fixed), runs the host's commands.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class Player
	{
		/// <summary>
		/// Each frame advances the game by this fixed step; wait turns seconds into frames with it,
		/// 0.5 s giving 30.
		/// </summary>
		public const float Dt = 1f / 60f;
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// Real time since Start; next holds the clock moment at which the next real-time frame may
		/// begin.
		/// </summary>
		static readonly Stopwatch clock = new Stopwatch();
		static double next;

		/// <summary>
		/// False makes Frame run without sleeping.
		/// </summary>
		public static bool RealTime;

		/// <summary>True after quit (command, Application.Quit or EOF): the loop ends.</summary>
		public static bool Stopped { get; private set; }

		/// <summary>
		/// Must run before Frame or Do. It loads the scene and restarts the schedule at zero, so
		/// the first frame runs at once; clearing Stopped lets a quit player start again.
		/// </summary>
		public static void Start(string scene = "Boot")
		{
			Engine.Reset();
			Scenes.RegisterAll();
			Stopped = false;
			Engine.LoadLevel(scene);
			if (scene == "CatInfo")
			{
				Engine.SendToAll("OnValidate"); // the editor validates the loaded scene
			}
			clock.Restart();
			next = 0;
		}

		/// <summary>One frame of 1/60 s; in real time it first waits for the frame's moment.</summary>
		public static void Frame()
		{
			if (Stopped)
			{
				return;
			}
			if (RealTime)
			{
				// Sleeps only if early; counting the next slot from the later of plan and now
				// makes a late frame push the schedule back instead of bursting: plan 0.50, clock
				// 0.52 gives no sleep and next about 0.537.
				double wait = next - clock.Elapsed.TotalSeconds;
				if (wait > 0)
				{
					Thread.Sleep(TimeSpan.FromSeconds(wait));
				}
				next = Math.Max(next, clock.Elapsed.TotalSeconds) + Dt;
			}
			// The game always sees the fixed step, even when real time lags.
			Engine.Step(Dt);
			if (Engine.QuitRequested)
			{
				Quit();
			}
		}

		static void Quit()
		{
			Stopped = true;
			Engine.ApplicationQuit();
		}

		/// <summary>Runs one host command; returns what it prints (show lines, refusals), "" if nothing.</summary>
		public static string Do(string command)
		{
			// Only the verb is split off, so "drag Scroll View -120" gives "drag" and "Scroll View
			// -120"; a blank line does nothing.
			string[] parts = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return "";
			}
			// Once stopped, every non-blank command, quit included, answers "stopped".
			if (Stopped)
			{
				return "stopped";
			}
			string rest = parts.Length > 1 ? parts[1].Trim() : "";
			// Only the input commands are refused while paused.
			if (Engine.Paused && (parts[0] == "tap" || parts[0] == "drag" || parts[0] == "key" || parts[0] == "touch"))
			{
				return "the app is paused";
			}
			switch (parts[0])
			{
				case "tap":
				case "drag":
				{
					string name = rest;
					float dx = 0;
					if (parts[0] == "drag")
					{
						// The last space separates the offset, so names may contain spaces.
						int cut = rest.LastIndexOf(' ');
						if (cut < 0)
						{
							return "usage: drag NAME DX";
						}
						name = rest.Substring(0, cut).Trim();
						dx = float.Parse(rest.Substring(cut + 1), Inv);
					}
					GameObject go = Engine.Find(name);
					if (go == null)
					{
						return "no object " + name;
					}
					// A non-null string is the refusal; otherwise one frame runs so the input
					// takes effect before returning.
					string refused = parts[0] == "tap" ? UICamera.Tap(go) : UICamera.Drag(go, dx);
					if (refused != null)
					{
						return refused;
					}
					Frame();
					return "";
				}
				case "wait":
				{
					// Seconds round to whole frames, 0.1 s giving 6; the loop ends early if a
					// frame stops the player.
					int frames = (int)Math.Round(double.Parse(rest, Inv) / Dt);
					for (int i = 0; i < frames && !Stopped; i++)
					{
						Frame();
					}
					return "";
				}
				case "show":
					return Show();
				case "key":
					if (rest != "escape")
					{
						return "unknown key " + rest;
					}
					Input.SetKeyUp(KeyCode.Escape);
					Frame();
					return "";
				case "touch":
					Input.SetTouchCount(int.Parse(rest, Inv));
					Frame();
					return "";
				case "pause":
					Engine.ApplicationPause(true);
					return "";
				case "resume":
					Engine.ApplicationPause(false);
					return "";
				case "page":
				{
					// A zero count gives "no open page"; the frame runs either way.
					int got = WebViewObject.SendFromPage(rest);
					Frame();
					return got == 0 ? "no open page" : "";
				}
				case "set":
				{
					// Three parts at most, so the value may contain spaces.
					string[] a = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
					return a.Length < 3 ? "usage: set OBJECT FIELD VALUE" : Set(a[0], a[1], a[2]);
				}
				case "quit":
					Quit();
					return "";
				default:
					return "unknown command " + parts[0];
			}
		}

		// Editor only: sets a serialized field on a component of the object, then validates like the inspector.
		static string Set(string obj, string field, string value)
		{
			if (Engine.CurrentScene != "CatInfo")
			{
				return "set works only in the editor scene (CatInfo)";
			}
			GameObject go = Engine.Find(obj);
			if (go == null)
			{
				return "no object " + obj;
			}
			// The first component with the field takes the value; Kit.FindField throws
			// MissingFieldException for one without it, which moves on to the next.
			foreach (Component c in go.transform.GetComponents<Component>())
			{
				FieldInfo f;
				try
				{
					f = Kit.FindField(c.GetType(), field);
				}
				catch (MissingFieldException)
				{
					continue;
				}
				f.SetValue(c, Parse(value, f.FieldType));
				Engine.SendToAll("OnValidate");
				return "";
			}
			return "no field " + field + " on " + obj;
		}

		/// <summary>
		/// Enums parse by name ignoring case, vectors as comma-separated numbers ("320,400"; a
		/// missing z is 0), the rest through ChangeType with the invariant culture.
		/// </summary>
		static object Parse(string v, Type t)
		{
			if (t == typeof(string))
			{
				return v;
			}
			if (t.IsEnum)
			{
				return Enum.Parse(t, v, true);
			}
			if (t == typeof(bool))
			{
				return bool.Parse(v);
			}
			if (t == typeof(Vector2) || t == typeof(Vector3))
			{
				float[] n = Array.ConvertAll(v.Split(','), s => float.Parse(s, Inv));
				return t == typeof(Vector2) ? (object)new Vector2(n[0], n[1]) : new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			}
			return System.Convert.ChangeType(v, t, Inv);
		}

		// One line per visible widget / sprite / text of the objects active in the hierarchy.
		static string Show()
		{
			// One "path  description" line per shown component, inner line breaks written as \n;
			// nothing visible gives "".
			var sb = new StringBuilder();
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (!go.activeInHierarchy || ScaledOut(go.transform))
				{
					continue;
				}
				foreach (Component c in go.transform.GetComponents<Component>())
				{
					string what = Describe(c);
					if (what != null)
					{
						sb.Append(Engine.PathOf(go)).Append("  ").Append(what.Replace("\n", "\\n")).Append('\n');
					}
				}
			}
			return sb.ToString().TrimEnd('\n');
		}

		/// <summary>
		/// A zero axis on the object or any parent hides it.
		/// </summary>
		static bool ScaledOut(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Vector3 s = t.localScale;
				if (s.x == 0 || s.y == 0 || s.z == 0)
				{
					return true;
				}
			}
			return false;
		}

		// NGUI alpha: the widget's own times every parent widget's / panel's.
		static float Alpha(Transform t)
		{
			// Stops at the first transform where the product reaches zero; UIPanel is matched by
			// type name and read by reflection. A widget at 0.5 under a panel at 0.5 gives 0.25.
			float a = 1;
			for (; t != null && a > 0; t = t.parent)
			{
				foreach (Component c in t.GetComponents<Component>())
				{
					if (c is UIWidget w)
					{
						a *= w.alpha;
					}
					else if (c != null && c.GetType().Name == "UIPanel" && c.GetType().GetProperty("alpha") is PropertyInfo p)
					{
						a *= System.Convert.ToSingle(p.GetValue(c));
					}
				}
			}
			return a;
		}

		static string Describe(Component c)
		{
			// Disabled or fully transparent widgets show nothing, nor do labels without text or
			// sprites and textures with nothing assigned.
			if (c is UIWidget w)
			{
				if (!w.enabled || Alpha(c.transform) <= 0)
				{
					return null;
				}
				if (c is UILabel l)
				{
					return string.IsNullOrEmpty(l.text) ? null : "text=" + l.text;
				}
				if (c is UISprite s)
				{
					return string.IsNullOrEmpty(s.spriteName) ? null : "sprite=" + s.spriteName;
				}
				if (c is UITexture x)
				{
					return x.mainTexture == null ? null : "texture=" + x.mainTexture.name;
				}
				if (c is UI2DSprite d)
				{
					return d.sprite2D == null ? null : "sprite=" + d.sprite2D.name;
				}
				return null;
			}
			if (c is SpriteRenderer r)
			{
				if (!r.enabled || r.sprite == null || r.color.a <= 0)
				{
					return null;
				}
				Vector3 p = r.transform.localPosition, k = r.transform.localScale;
				// Local position and scale, at most two decimals each.
				return string.Format(Inv, "sprite={0} at {1:0.##},{2:0.##} scale {3:0.##},{4:0.##}", r.sprite.name, p.x, p.y, k.x, k.y);
			}
			if (c is Animator an)
			{
				// No clips play here, so an animator shows as the state it was told to play ("Empty": nothing).
				return !an.enabled || string.IsNullOrEmpty(an.state) || an.state == "Empty" ? null : "anim=" + an.state;
			}
			if (c is GUIText g)
			{
				return !g.enabled || string.IsNullOrEmpty(g.text) ? null : "text=" + g.text;
			}
			return null;
		}
	}
}
