/*
 * Inspector-edited table of areas, each with a kind, name, unlock level, background texture and a
 * list of spawn points. An area's numeric Id is not stored; it is computed from its AreaKind
 * through the static GetId table. GetArea and GetSpawnPoint search by that computed value. Each
 * spawn point turns its flag set into a list of cat ids on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Core;

namespace App.Data
{
	public class AreaData : ScriptableObject
	{
		[SerializeField]
		private List<Area> areaList;
		public List<Area> AreaList{ get { return areaList; } }

		/// <summary>
		/// Uses a linear List.Find and returns the first area whose computed Id matches, or null
		/// when none does. Two areas with the same kind share an Id, so the later one is never
		/// returned.
		/// </summary>
		public Area GetArea (int areaId)
		{
			return AreaList.Find (a => a.Id == areaId);
		}

		/// <summary>
		/// Requires areaId to exist. Otherwise GetArea returns null and reading SpawnPointList
		/// throws NullReferenceException. An unknown spawnPointId just gives null.
		/// </summary>
		public Area.SpawnPoint GetSpawnPoint (int areaId, int spawnPointId)
		{
			return GetArea (areaId).SpawnPointList.Find (a => a.Id == spawnPointId);
		}

		/// <summary>
		/// The numeric values follow declaration order and are not area ids; GetId translates them.
		/// </summary>
		public enum AreaKind
		{
			A1 = 0,
			A2 = 1,
			B1 = 2,
			B2 = 3,
			B3 = 4,
			C1 = 5,
			C2 = 6,
			C3 = 7,
			D1 = 8,
			D2 = 9,
			D3 = 10,
			E1 = 11,
			E2 = 12,
			E3 = 13,
			F1 = 14,
			F2 = 15,
			F3 = 16,
			G1 = 17,
			G2 = 18,
			G3 = 19,
		}

		/// <summary>
		/// Fixed table from kind to area id: A1 gives 1, A2 gives 5, B1 gives 2. A value outside
		/// the declared members, such as a cast 20, falls through to -1.
		/// </summary>
		public static int GetId (AreaKind kind)
		{
			switch (kind)
			{
				case AreaKind.A1:
				{
					return 1;
				}
				case AreaKind.A2:
				{
					return 5;
				}
				case AreaKind.B1:
				{
					return 2;
				}
				case AreaKind.B2:
				{
					return 6;
				}
				case AreaKind.B3:
				{
					return 3;
				}
				case AreaKind.C1:
				{
					return 7;
				}
				case AreaKind.C2:
				{
					return 4;
				}
				case AreaKind.C3:
				{
					return 8;
				}
				case AreaKind.D1:
				{
					return 11;
				}
				case AreaKind.D2:
				{
					return 15;
				}
				case AreaKind.D3:
				{
					return 12;
				}
				case AreaKind.E1:
				{
					return 9;
				}
				case AreaKind.E2:
				{
					return 13;
				}
				case AreaKind.E3:
				{
					return 10;
				}
				case AreaKind.F1:
				{
					return 17;
				}
				case AreaKind.F2:
				{
					return 14;
				}
				case AreaKind.F3:
				{
					return 18;
				}
				case AreaKind.G1:
				{
					return 19;
				}
				case AreaKind.G2:
				{
					return 16;
				}
				case AreaKind.G3:
				{
					return 20;
				}
			}

			return -1;
		}

		[Serializable]
		public class Area
		{
			[SerializeField]
			private AreaKind _areaKind;

			public int Id
			{
				get { return GetId (_areaKind); }
			}
			
			[SerializeField]
			[StringLabel("名前 [?]", "エリアの名前")]
			private string name;
			public string Name{ get{ return name; } }

			[SerializeField]
			[IntLabel("開放レベル [?]", "エリアを開放するレベル")]
			private int level;
			public int Level{ get {return level;}}

			[SerializeField]
			[TextureLabel("背景画像 [?]", "エリアの背景画像")]
			private Texture background;
			public Texture Background {get {return background;}}

			[SerializeField]
			private List<SpawnPoint> spawnPointList;
			public List<SpawnPoint> SpawnPointList{ get { return spawnPointList; } }

			[Serializable]
			public class SpawnPoint
			{
				[SerializeField]
				[IntLabel("ID [?]", "スポーンポイントのID")]
				private int id;
				public int Id{get {return id;}}

				[SerializeField]
				[EnumMask("スタイル [?]", "猫のスポーンスタイル")]
				private Styles style;

				/// <summary>
				/// 猫のスポーンスタイルによる列挙体
				/// </summary>
                [Flags]
				public enum Styles
				{
					/// <summary>
					/// Each member is a single bit from 1 to 64, so one style can combine several;
					/// catIdList reads them back.
					/// </summary>
					ID1 = 1 << 0,
					ID2 = 1 << 1,
					ID3 = 1 << 2,
					ID4 = 1 << 3,
					ID5 = 1 << 4,
					ID6 = 1 << 5,
					ID7 = 1 << 6,
				}

				/// <summary>
				/// 完成したスタイル毎に、対応する猫のIDを返却する
				/// </summary>
				/// <value>The cat identifier list.</value>
				public List<int> catIdList
				{
					get
					{
						// A new list is built on every get. Each set flag adds its bit position
						// plus one, in ascending order: ID1|ID3 (value 5) yields [1, 3], and no
						// flags yields an empty list.
						var catIdList = new List<int>();
						if((style & Styles.ID1) == Styles.ID1)
						{
							catIdList.Add (1);
						}
						if((style & Styles.ID2) == Styles.ID2)
						{
							catIdList.Add (2);
						}
						if((style & Styles.ID3) == Styles.ID3)
						{
							catIdList.Add (3);
						}
						if((style & Styles.ID4) == Styles.ID4)
						{
							catIdList.Add (4);
						}
						if((style & Styles.ID5) == Styles.ID5)
						{
							catIdList.Add (5);
						}
						if((style & Styles.ID6) == Styles.ID6)
						{
							catIdList.Add (6);
						}
						if((style & Styles.ID7) == Styles.ID7)
						{
							catIdList.Add (7);
						}
						return catIdList;
					}
				}

				[SerializeField]
				[Vector2Label("位置 [?]", "猫のスポーン位置")]
				private Vector2 position;
				public Vector2 Position{ get { return position; } }

				[SerializeField]
				[Float("サイズ", "猫のサイズ")]
				private float size = 1f;
				public float Size { get { return size; } }
			}
		}
	}
}
