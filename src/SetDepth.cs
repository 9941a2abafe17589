using UnityEngine;
using System.Collections.Generic;

public class SetDepth : MonoBehaviour {
	//レイヤーセット
	private Dictionary<Type, int> typeInt = new Dictionary<Type, int>
	{
		{Type.Default, 0},
		{Type.Logo, 100},
		{Type.Title, 100},
		{Type.Map, 100},
		{Type.Area, 100},
		{Type.Album, 100},
		{Type.Note, 100},
		{Type.UI, 200},
		{Type.Shop, 300},
		{Type.Setting, 300},
		{Type.GetEnemy, 300},
		{Type.AlbumInfo, 300},
		{Type.ScreenEffect, 400},
		{Type.Window, 500},
		{Type.Debug, 600},
		{Type.TapMark, 700},
		{Type.Ad, 800},
	};

	public enum Type {
		Default,
		Debug,
		Logo,
		Title,
		UI,
		Map,
		Area,
		Shop,
		Album,
		Setting,
		Ad,
		TapMark,
		ScreenEffect,
		GetEnemy,
		AlbumInfo,
		Note,
		Window,
	}

	public Type type;

	public int depth;

	void Awake() {
		var components 			= new List<UIWidget>(GetComponents<UIWidget>());
		var colliders 			= new List<BoxCollider>(GetComponents<BoxCollider>());
		var renderers 			= new List<Renderer>(GetComponents<Renderer>());
		var particleSystems 	= new List<ParticleSystem>(GetComponents<ParticleSystem>());

		int baseDepth;
		typeInt.TryGetValue(type, out baseDepth);
		var depth = baseDepth + this.depth;

		components.ForEach(a => a.depth = depth);
		colliders.ForEach(a => {
			a.center = new Vector3(a.center.x, a.center.y, -(depth / 100f));
			a.size = new Vector3(a.size.x, a.size.y, 0.01f);
		});
		renderers.ForEach(a => a.sortingOrder = depth);
		particleSystems.ForEach(a => a.renderer.sortingOrder = depth);
	}

	#if UNITY_EDITOR
	private void OnValidate() {
		Awake();
	}
	#endif
}
