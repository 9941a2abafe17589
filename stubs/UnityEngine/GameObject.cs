// Stands in for UnityEngine's GameObject, Component, Transform, Behaviour, MonoBehaviour and coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, dying;
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			SetName(name);
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			if (register) Engine.roots.Add(this);
		}

		public Transform transform { get { return _transform; } }

		/// <summary>
		/// Any int is kept here, while Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; !ReferenceEquals(t, null); t = t._parent)
				{
					if (!t.go.active) return false;
				}
				return true;
			}
		}

		internal bool Live { get { return !destroyed && !asset; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = Live && activeInHierarchy;
			active = value;
			bool now = Live && activeInHierarchy;
			if (Engine.Building) return;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new Type[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				{
					if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !Engine.Building && Live && activeInHierarchy) Engine.Activate(mb);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T) list.Add((T)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)InChildren(typeof(T)); }

		internal Component InChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in _transform.children)
			{
				c = child.go.InChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, true); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options == SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options == SendMessageOptions.RequireReceiver); }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		internal override string GetName() { return go != null ? go.name : base.GetName(); }
		internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public GUIText guiText { get { return go.guiText; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Renderer renderer { get { return go.renderer; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	// No rotation in the world position: world = parent.position + parent's lossy scale * localPosition.
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one, euler;

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Deg(value.x), Deg(value.y), Deg(value.z)); }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
			set { localEulerAngles = value.eulerAngles; }
		}

		static float Deg(float a)
		{
			a %= 360f;
			return a < 0 ? a + 360f : a;
		}

		internal Vector3 lossyScale { get { return ReferenceEquals(_parent, null) ? ls : Mul(_parent.lossyScale, ls); } }

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position
		{
			get { return ReferenceEquals(_parent, null) ? lp : _parent.position + Mul(_parent.lossyScale, lp); }
			set
			{
				if (ReferenceEquals(_parent, null))
				{
					lp = value;
					return;
				}
				Vector3 p = _parent.position, s = _parent.lossyScale;
				lp = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
			}
		}

		// Keeps local values; the child goes last among the new parent's children.
		public Transform parent
		{
			get { return _parent; }
			// Unity's parent setter keeps the world position and recomputes the local values. This
			// one leaves localPosition, localScale and the rotation as they are, so the world
			// position follows the new parent.
			set
			{
				if (ReferenceEquals(_parent, value)) return;
				GameObject g = go;
				bool was = g.Live && g.activeInHierarchy;
				if (!ReferenceEquals(_parent, null)) _parent.children.Remove(this);
				else Engine.roots.Remove(g);
				_parent = value;
				if (value != null)
				{
					value.children.Add(this);
					Engine.SetAsset(g, value.go.asset);
				}
				else if (!g.asset) Engine.roots.Add(g);
				bool now = g.Live && g.activeInHierarchy;
				if (Engine.Building) return;
				if (!was && now) Engine.Activate(g);
				else if (was && !now) Engine.Deactivate(g);
			}
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null) Engine.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledCalled, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, Engine.Call(this, m, null) as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal int frame;
		internal double resumeAt;
		internal Coroutine child, waiter;

		internal Coroutine() { }
	}
}
