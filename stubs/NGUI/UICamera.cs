// Stands in for NGUI's UICamera: the current touch, and the input dispatch (Tap/Drag) shared by host and tests.
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();

	// null when delivered, else why it was refused.
	public static string Tap(GameObject go)
	{
		string refused = Refusal(go);
		if (refused != null) return refused;
		Vector3 p = go.transform.position;
		currentTouch.pos = new Vector2(p.x, p.y);
		Input.SetMouse(new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, 0), true); // Unity's touch as mouse button 0
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return null;
	}

	// Press at the object's x, release at x + dx; no click.
	public static string Drag(GameObject go, float dx)
	{
		string refused = Refusal(go);
		if (refused != null) return refused;
		Vector3 p = go.transform.position;
		currentTouch.pos = new Vector2(p.x, p.y);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		currentTouch.pos = new Vector2(p.x + dx, p.y);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return null;
	}

	static string Refusal(GameObject go)
	{
		bool camera = false;
		foreach (UICamera c in (UICamera[])Object.FindObjectsOfType(typeof(UICamera)))
		{
			if (c.enabled && c.gameObject.activeInHierarchy) camera = true;
		}
		if (!camera) return "no enabled UICamera";
		if (go == null || !go.activeInHierarchy) return "not active";
		Collider col = go.GetComponent<Collider>();
		if (col == null) return "no collider";
		if (!col.enabled) return "collider disabled";
		return null;
	}
}
