/*
 * Inspector-set lists of entries that pair a Kind with an integer value. expList and fishList are
 * separate lists of the same type, and there is no lookup here, so callers search them directly.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace App.Data
{
	public class BonusData : ScriptableObject
	{
		public enum Kind
		{
			None = 0,
			Cat = 1,
			Hint = 2,
			Enemy = 3,
			LevelUp = 4,
			SNS = 5,
		}

		[Serializable]
		public class Add
		{
			[SerializeField]
			private Kind _kind;
			public Kind kind { get { return _kind; } }

			[SerializeField]
			private int _value;
			public int value { get { return _value; } }
		}

		[SerializeField]
		private List<Add> _expList;
		public List<Add> expList { get { return _expList; } }

		[SerializeField]
		private List<Add> _fishList;
		public List<Add> fishList { get { return _fishList; } }
	}
}
