/*
 * Holds one inspector-set float, the swipe range, in a nested Input class that shadows
 * UnityEngine.Input within EtcData.
 */
using UnityEngine;
using System;

namespace App.Data
{
	public class EtcData : ScriptableObject
	{
		[SerializeField]
		private Input _input;
		public Input input{ get { return _input; } }
		[Serializable]
		public class Input
		{
			[SerializeField]
			private float _swipeRange;
			public float swipeRange{ get { return _swipeRange; } }
		}
	}
}
