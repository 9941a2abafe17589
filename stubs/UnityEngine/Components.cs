// Stands in for UnityEngine's built-in components and assets: renderers, colliders, camera, audio, animation, particles, GUIText, textures, sprites.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		public Rect textureRect { get; internal set; }
	}

	public class AudioClip : Object
	{
		// Clips here are blank placeholders: no length.
		public float length { get; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public class ParticleSystem : Component { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Animator : Behaviour
	{
		// The state last played or triggered (no clips run here); the host's `show` prints it.
		public string state { get; private set; }

		public void Play(string stateName) { state = stateName; }

		public void SetTrigger(string name) { state = name; }
	}

	public sealed class AnimationState
	{
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1f;
	}

	// Every clip name has a state (the clips themselves are not known here).
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public class Camera : Behaviour
	{
		// The first enabled camera on an object active in the scene.
		public static Camera main { get { return Engine.MainCamera(); } }

		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		// Half the screen height in world units; the default makes one world unit one pixel.
		public float orthographicSize { get; set; } = Screen.height / 2f;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
	}

	// Play prints "[bgm] clip" (loop) or "[se] clip", plus " (muted)"; a source stops playing after its clip's length.
	public class AudioSource : Behaviour
	{
		bool playing;
		double startTime;
		int startFrame;

		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public AudioClip clip { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!playing) return false;
				float length = clip != null ? clip.length : 0f;
				return loop || Engine.frame == startFrame || Time.now - startTime < length;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			if (!enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			playing = true;
			startTime = Time.now;
			startFrame = Engine.frame;
			Engine.Print((loop ? "[bgm] " : "[se] ") + clip.name + (mute || volume == 0f ? " (muted)" : ""));
		}

		public void Stop() { playing = false; }
	}
}
