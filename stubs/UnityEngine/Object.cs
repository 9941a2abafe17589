// Stands in for UnityEngine.Object and ScriptableObject: names, Unity's null, Destroy, Instantiate (deep tree clone), FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return _name; }
		internal virtual void SetName(string value) { _name = value; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static Object Instantiate(Object original) { return Ser.Clone(original); }

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// This only constructs the object, unlike Unity, which also sends Awake and OnEnable to a
		/// new ScriptableObject.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	// Unity's serialization rules, used by Instantiate (copy) and Resources (fill).
	internal static class Ser
	{
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		static bool Stop(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		// Serialized fields of t and its bases; built-in engine types (not MonoBehaviour/ScriptableObject) copy all their fields.
		internal static FieldInfo[] Fields(Type t)
		{
			FieldInfo[] result;
			if (fields.TryGetValue(t, out result)) return result;
			bool builtIn = typeof(Object).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type c = t; !Stop(c); c = c.BaseType)
			{
				foreach (FieldInfo f in c.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType, true)) continue;
					if (builtIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			result = list.ToArray();
			fields[t] = result;
			return result;
		}

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool Plain(Type t)
		{
			string a = t.Assembly.GetName().Name;
			return t.Assembly != typeof(object).Assembly && !a.StartsWith("System") && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
		}

		internal static bool SerializableClass(Type t) { return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && Plain(t); }

		internal static bool Serializable(Type t, bool collection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			// Delegate fields count as serialized here, so Instantiate copies them, rebinding a
			// single-target delegate to the clone. Unity does not serialize delegates.
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return true;
			if (t.IsArray) return collection && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			if (IsList(t)) return collection && Serializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || Plain(t);
			return SerializableClass(t);
		}

		internal static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		internal static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object m;
				return map != null && map.TryGetValue(o, out m) ? m : o;
			}
			Delegate d = v as Delegate;
			if (d != null)
			{
				Object target = d.Target as Object, m;
				if (map == null || ReferenceEquals(target, null) || d.GetInvocationList().Length != 1 || !map.TryGetValue(target, out m)) return d;
				return Delegate.CreateDelegate(d.GetType(), m, d.Method);
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 10) return null;
			Array a = v as Array;
			if (a != null)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (IsList(t))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) r.Add(Copy(item, map, depth + 1));
				return r;
			}
			object inst = New(t);
			CopyFields(v, inst, map, depth + 1);
			return inst;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
		}

		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject;
			if (root == null && original is Component) root = ((Component)original).gameObject;
			if (root == null)
			{
				Object copy = (Object)New(original.GetType());
				CopyFields(original, copy, null, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> originals = new List<Component>();
			GameObject clone = Shell(root, null, map, originals);
			clone.name = root.name + "(Clone)";
			foreach (Component c in originals)
			{
				Component n = (Component)map[c];
				CopyFields(c, n, map, 0);
				if (c is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
			}
			Engine.roots.Add(clone);
			if (!Engine.Building && clone.activeInHierarchy) Engine.Activate(clone);
			return map[original];
		}

		static GameObject Shell(GameObject g, Transform parent, Dictionary<Object, Object> map, List<Component> originals)
		{
			GameObject n = new GameObject(g.name, false);
			n.active = g.active;
			n.layer = g.layer;
			Transform o = g.transform, t = n.transform;
			t.lp = o.lp;
			t.ls = o.ls;
			t.euler = o.euler;
			if (!ReferenceEquals(parent, null))
			{
				t._parent = parent;
				parent.children.Add(t);
			}
			map[g] = n;
			map[o] = t;
			foreach (Component c in g.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)New(c.GetType());
				nc.go = n;
				n.components.Add(nc);
				map[c] = nc;
				originals.Add(c);
			}
			foreach (Transform child in o.children) Shell(child.gameObject, t, map, originals);
			return n;
		}
	}
}
