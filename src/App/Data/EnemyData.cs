/*
 * Inspector-edited enemy configuration. It holds a list of enemies with stats, pictures, candidate
 * areas, rumors and an opening date, plus level-keyed tables of advent groups, lottery weights,
 * rumor unlock counts, multi-advent lotteries and attack interval ranges. Enemy areas are stored
 * as AreaData.AreaKind and converted through AreaData.GetId, so they match AreaData.Area.Id.
 * Nested types reuse the names Advent, Rumor, Lottery and Area, and C# resolves each unqualified
 * name to the innermost enclosing declaration. No method here selects or weighs entries; callers
 * do that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Core;

namespace App.Data
{
	public class EnemyData : ScriptableObject
	{
		[SerializeField]
		private List<Enemy> enemyList;
		public List<Enemy> EnemyList{ get{ return enemyList; } }

		[SerializeField]
		private List<Advent> adventList;
		public List<Advent> AdventList{ get{ return adventList; } }

		[Serializable]
		public class Enemy
		{
			[SerializeField]
			private int id;
			public int Id{ get{ return id; } }

			[SerializeField]
			private string name;
			public string Name{ get{ return name; } }

			[Serializable]
			public class Area
			{
				[SerializeField]
				private AreaData.AreaKind areaKind;
				/// <summary>
				/// Computed on every read through the same table as AreaData.Area.Id, so an
				/// unmapped kind yields -1.
				/// </summary>
				public int id { get { return AreaData.GetId (areaKind); } }

				[SerializeField]
				private Vector2 _position;
				public Vector2 position{ get{ return _position; } }
			}

			[SerializeField]
			private Area priorityArea;
			public Area PriorityArea{ get{ return priorityArea; } }

			[SerializeField]
			private List<Area> areaList;
			public List<Area> AreaList{ get{ return areaList; } }

			[SerializeField]
			private int level;
			public int Level{ get{ return level; } }

			[SerializeField]
			private int health;
			public int Health{ get{ return health; } }

			[SerializeField]
			private int adventTime;
			public int AdventTime{ get{ return adventTime; } }

			[SerializeField]
			private int attack;
			public int Attack{ get{ return attack; } }

			[SerializeField]
			private Texture normalPicture;
			public Texture NormalPicture{ get{ return normalPicture; } }

			[SerializeField]
			private Texture rarePicture;
			public Texture RarePicture{ get{ return rarePicture; } }

			[SerializeField]
			private Texture normalSurprise;
			public Texture NormalSurprise{ get{ return normalSurprise; } }

			[SerializeField]
			private Texture rareSurprise;
			public Texture RareSurprise{ get{ return rareSurprise; } }

			[Serializable]
			public class Rumor
			{
				[SerializeField]
				private int _number;
				public int number{ get{ return _number; } }

				[SerializeField]
				private string _message;
				public string message{ get{ return _message; } }
			}

			[SerializeField]
			private List<Rumor> _rumorList;
			public List<Rumor> rumorList{ get{ return _rumorList; } }

			[SerializeField]
			private bool tv;
			public bool TV{ get{ return tv; } }

			[SerializeField]
			private string url;
			public string URL{ get{ return url; } }

			[SerializeField]
			private int _year;
			[SerializeField]
			private int _month;
			[SerializeField]
			private int _day;
			/// <summary>
			/// A new DateTime is built on every read. The three stored fields must form a valid
			/// calendar date, otherwise the DateTime constructor throws
			/// ArgumentOutOfRangeException.
			/// </summary>
			public DateTime openSun{ get{ return new DateTime (_year, _month, _day); } }
		}

		[Serializable]
		public class Advent
		{
			[SerializeField]
			private int level;
			public int Level{ get{ return level; } }

			[SerializeField]
			private int _catNum;
			public int catNum{ get{ return _catNum; } }

			[Serializable]
			public class Group
			{
				[SerializeField]
				private int id;
				public int Id{ get{ return id; } }

				[SerializeField]
				private int probability;
				public int Probability{ get{ return probability; } }
			}

			[SerializeField]
			private List<Group> groupList;
			public List<Group> GroupList{ get{ return groupList; } }
		}

		[SerializeField]
		private Lottery _lottery;
		public Lottery lottery{ get{ return _lottery; } }
		/// <summary>
		/// Inside this class, Advent resolves to Lottery.Advent, which holds num and probability,
		/// not the top-level EnemyData.Advent.
		/// </summary>
		[Serializable]
		public class Lottery
		{
			[SerializeField]
			private List<Advent> adventList;
			public List<Advent> AdventList{ get{ return adventList; } }

			[Serializable]
			public class Advent
			{
				[SerializeField]
				private int num;
				public int Num{ get{ return num; } }

				[SerializeField]
				private int probability;
				public int Probability{ get{ return probability; } }
			}

			[SerializeField]
			private List<Priority> _priority;
			public List<Priority> priority{ get{ return _priority; } }
			[Serializable]
			public class Priority
			{
				[SerializeField]
				private int _areaNum;
				public int areaNum{ get{ return _areaNum; } }

				[SerializeField]
				private int _probability;
				public int probability{ get{ return _probability; } }
			}
		}

		/// <summary>
		/// This top-level Rumor pairs a number with openCapNum. It is a different type from
		/// Enemy.Rumor, which carries the message text.
		/// </summary>
		[SerializeField]
		private List<Rumor> _rumor;
		public List<Rumor> rumor{ get { return _rumor; } }
		[Serializable]
		public class Rumor
		{
			[SerializeField]
			private int _number;
			public int number{ get { return _number; } }

			[SerializeField]
			private int _openCapNum;
			public int openCapNum{ get { return _openCapNum; } }
		}

		[SerializeField]
		private int _rareAdventNum;
		public int rareAdventNum { get { return _rareAdventNum; } }

		[SerializeField]
		private List<Multiple> _multipleList;
		public List<Multiple> multipleList{ get { return _multipleList; } }
		[Serializable]
		public class Multiple
		{
			[SerializeField]
			private int _captureNum;
			public int captureNum{ get { return _captureNum; } }

			[Serializable]
			public class Lottery
			{
				[SerializeField]
				private int _adventNum;
				public int adventNum{ get { return _adventNum; } }

				[SerializeField]
				private int _probability;
				public int probability{ get { return _probability; } }
			}
			/// <summary>
			/// Here Lottery resolves to Multiple.Lottery, which holds adventNum and probability.
			/// Elsewhere in EnemyData the same name means EnemyData.Lottery.
			/// </summary>
			[SerializeField]
			private List<Lottery> _lotteryList;
			public List<Lottery> lotteryList{ get { return _lotteryList; } }
		}

		[SerializeField]
		private List<AttackInterval> _attackIntervalList;
		public List<AttackInterval> attackIntervalList{ get { return _attackIntervalList; } }
		[Serializable]
		public class AttackInterval
		{
			[SerializeField]
			private int _level;
			public int level{ get { return _level; } }

			/// <summary>
			/// minTime and maxTime are stored as entered; nothing here enforces minTime not
			/// exceeding maxTime.
			/// </summary>
			[SerializeField]
			private float _minTime;
			public float minTime{ get { return _minTime; } }

			[SerializeField]
			private float _maxTime;
			public float maxTime{ get { return _maxTime; } }
		}
	}
}
