// Stands in for UnityEngine.Resources: ScriptableObject assets filled from Resources/<name>.json by serialized field name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		internal static void Clear()
		{
			loaded.Clear();
		}

		static Object Load(string path, Type type)
		{
			Object o;
			if (loaded.TryGetValue(path, out o) && o && type.IsInstanceOfType(o)) return o;
			// Assets come from a JSON file under the Resources folder beside the program, while
			// Unity reads assets built into the player.
			string file = Path.Combine(Folder, path + ".json");
			if (!File.Exists(file)) return null;
			string leaf = Path.GetFileName(path);
			// Only ScriptableObject types are created here, while Unity's Load also returns
			// prefabs, textures and other asset types.
			ScriptableObject so = ScriptableObject.CreateInstance(type);
			so.name = leaf;
			loaded[path] = so;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					Fill(so, doc.RootElement, true, 0);
				}
			}
			catch (Exception e) when (!(e is InvalidDataException))
			{
				throw new InvalidDataException(file + ": " + e.Message, e);
			}
			return so;
		}

		// Unity never leaves a serialized string, list, array or serializable class null: missing ones get empty values.
		static void Fill(object target, JsonElement json, bool has, int depth)
		{
			foreach (FieldInfo f in Ser.Fields(target.GetType()))
			{
				JsonElement v;
				if (has && json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out v)) f.SetValue(target, Read(v, f.FieldType, depth));
				else if (f.GetValue(target) == null) f.SetValue(target, Empty(f.FieldType, depth));
			}
		}

		static object Empty(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (Ser.IsList(t)) return Activator.CreateInstance(t);
			if (Ser.SerializableClass(t) && depth < 7)
			{
				object inst = Ser.New(t);
				Fill(inst, default(JsonElement), false, depth + 1);
				return inst;
			}
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}

		static float F(JsonElement v, string name, float otherwise)
		{
			JsonElement e;
			return v.ValueKind == JsonValueKind.Object && v.TryGetProperty(name, out e) ? (float)(double)Read(e, typeof(double), 0) : otherwise;
		}

		static object Read(JsonElement v, Type t, int depth)
		{
			if (v.ValueKind == JsonValueKind.Null) return Empty(t, depth);
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsPrimitive || t == typeof(decimal))
			{
				long l;
				object n = v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.TryGetInt64(out l) ? (object)l : v.GetDouble();
				return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(Vector2)) return new Vector2(F(v, "x", 0), F(v, "y", 0));
			if (t == typeof(Vector3)) return new Vector3(F(v, "x", 0), F(v, "y", 0), F(v, "z", 0));
			if (t == typeof(Color)) return new Color(F(v, "r", 0), F(v, "g", 0), F(v, "b", 0), F(v, "a", 1));
			if (t == typeof(Rect)) return new Rect(F(v, "x", 0), F(v, "y", 0), F(v, "width", 0), F(v, "height", 0));
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v.ValueKind != JsonValueKind.String || v.GetString() == "") return null;
				Object asset = typeof(ScriptableObject).IsAssignableFrom(t) ? Load(v.GetString(), t) : null;
				return asset ?? Engine.Placeholder(t, v.GetString());
			}
			if (t.IsArray || Ser.IsList(t))
			{
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				if (v.ValueKind == JsonValueKind.Array)
				{
					foreach (JsonElement e in v.EnumerateArray()) list.Add(Read(e, element, depth + 1));
				}
				if (!t.IsArray) return list;
				Array array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (Ser.Serializable(t, false) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object inst = Ser.New(t);
				Fill(inst, v, true, depth + 1);
				return inst;
			}
			return null;
		}
	}
}
