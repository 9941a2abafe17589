// Stands in for the rest of NGUI the game calls: EventDelegate, UIEventTrigger, UIRoot, UIGrid, UIScrollView, NGUITools.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public bool Execute()
	{
		if (callback == null) return false;
		callback();
		return true;
	}

	// Runs a copy of the list, so callbacks may change it.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null) d.Execute();
		}
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
}

// Lays the active children out by name: maxPerLine to a row (0 = one row), rows downward.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (GameObject go in Engine.SceneObjects)
		{
			if (go.transform.parent == transform && go.activeSelf) list.Add(go.transform);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, list[i].localPosition.z);
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	/// <summary>
	/// A plain field here; in NGUI setting value moves the thumb and notifies listeners.
	/// </summary>
	public float value;
}

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;

	/// <summary>
	/// Does nothing in this stub, unlike NGUI, where it moves the attached scroll bars to match the
	/// view.
	/// </summary>
	public void UpdatePosition() { }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
