// Stands in for NGUI's widgets: UIWidget, UISprite, UILabel, UITexture, UI2DSprite (state only, no drawing).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;

	// NGUI swaps the sprite in on its next update; here it is swapped in at once.
	public Sprite nextSprite
	{
		get { return sprite2D; }
		set { sprite2D = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
