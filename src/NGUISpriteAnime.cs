/*
 * Shows one frame from a name list, chosen by a value from 0 to 1, and blanks the sprite when the
 * value is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUISpriteAnime : MonoBehaviour {

	[HideInInspector]
	public float value;

	[SerializeField]
	private UISprite sprite;
	[SerializeField]
	private List<string> spriteNameList;

	private int spriteNum;

	private void Start () {
		spriteNum = spriteNameList.Count;
	}
	
	private void Update () {
		if(value == 0.0f) {
			OnEnable();
		}
		for(int i = 0; i < spriteNum; i++) {
			// Frame i covers (i/n, (i+1)/n]: with four names, a value of 0.6 shows index 2.
			if((1.0f / spriteNum) * i < value &&
				value <= (1.0f / spriteNum) * (i + 1.0f)) {
				sprite.spriteName = spriteNameList[i];
			}
		}
	}

	private void OnEnable() {
		sprite.spriteName = string.Empty;
		value = 0.0f;
	}
}
