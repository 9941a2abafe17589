/*
 * Inspector-edited cat settings held in two lists. Spawn rules are keyed by player level and give
 * an interval, whose label says seconds, a per-area cap and an all-area cap. Per-cat entries give
 * an id, a sprite name and a tap collider's center and size. No lookup methods are defined, so
 * callers search spawnInfoList and catList themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Core;

namespace App.Data
{
	public class CatData : ScriptableObject
	{
		[Serializable]
		public class SpawnInfo
		{
			/// <summary>
			/// Nothing here sorts the list or keeps levels unique, so choosing a row for a level is
			/// left to the caller.
			/// </summary>
			[SerializeField]
			[IntLabel("レベル [?]", "プレイヤーのレベル")]
			private int _level;
			public int level{ get{return _level;} }

			[SerializeField]
			[IntLabel("間隔 [?]", "猫の出現間隔(秒)")]
			private int _interval;
			public int interval{ get{return _interval;} }

			[SerializeField]
			[IntLabel("エリア最大数 [?]", "1エリアに出現する猫の最大数")]
			private int _areaMaxNum;
			public int areaMaxNum{ get{return _areaMaxNum;} }

			[SerializeField]
			[IntLabel("合計最大数 [?]", "全エリア合計で出現する猫の最大数")]
			private int _totalMaxNum;
			public int totalMaxNum{ get{return _totalMaxNum;} }
		}

		[Serializable]
		public class Cat
		{
			[SerializeField]
			[IntLabel("ID [?]", "猫のID")]
			private int _id;
			public int id{ get{return _id;} }

            [SerializeField]
            [StringLabel("スプライト名 [?]", "猫のスプライト名")]
			private string _spriteName;
			public string spriteName{ get{return _spriteName;} }

			[SerializeField]
			[Vector2Label("当たり判定位置 [?]", "猫のタップ判定位置")]
			private Vector2 _colliderCenter;
			public Vector2 colliderCenter{ get{return _colliderCenter;} }

			[SerializeField]
			[Vector2Label("当たり判定 [?]", "猫のタップ判定範囲")]
			private Vector2 _colliderSize;
			public Vector2 colliderSize{ get{return _colliderSize;} }
		}

		[SerializeField]
		private List<SpawnInfo> _spawnInfoList;
		public List<SpawnInfo> spawnInfoList{ get{return _spawnInfoList;} }

		[SerializeField]
		private List<Cat> _catList;
		public List<Cat> catList{ get{return _catList;} }
	}
}
