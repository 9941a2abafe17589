/*
 * Two inspector-set level-keyed tables: badHint rows give a probability per level, and range rows
 * give a count per level. Nothing here looks up or orders rows, so callers search the lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace App.Data
{
	public class HintData : ScriptableObject
	{
		[Serializable]
		public class BadHintTable
		{
			[SerializeField]
			private int _level;
			public int Level{ get{ return _level; } }

			[SerializeField]
			private int _probability;
			public int probability{ get{ return _probability; } }
		}
		[SerializeField]
		private List<BadHintTable> _badHint;
		public List<BadHintTable> badHint{ get{ return _badHint; } }

		[Serializable]
		public class Range
		{
			[SerializeField]
			private int _level;
			public int level{ get{ return _level; } }

			[SerializeField]
			private int _num;
			public int num{ get{ return _num; } }
		}
		[SerializeField]
		private List<Range> _range;
		public List<Range> range{ get{ return _range; } }
	}
}
