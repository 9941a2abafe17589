/*
 * Records where and when the latest NGUI press began and ended, in static fields shared by every
 * Swipe, and Check classifies that press as a swipe.
 */
using UnityEngine;
using System;
using App.Data;

namespace App {
	public class Swipe : MonoBehaviour {
		private static DateTime pressStartTime;
		private static DateTime pressEndTime;
		private static float pressStartPos = 0;
		private static float pressEndPos;

		public static bool isPress;

		public enum Status {
			None,
			Neutral,
			Left,
			Right,
		}

		public static Status Check() {
			TimeSpan pressTime = pressEndTime - pressStartTime;
			// Presses of a second or longer are not swipes; otherwise a rightward move of at least
			// swipeRange gives Left, so with range 50, x going from 100 to 180 is Left.
			if(pressTime.TotalMilliseconds >= 1000) {
				return Status.None;
			}

			var distance = pressEndPos - pressStartPos;
			return (distance >= Core.Singleton<DataManager>.Instance.etcData.input.swipeRange) ? Status.Left : (distance <= -Core.Singleton<DataManager>.Instance.etcData.input.swipeRange) ? Status.Right : Status.Neutral;
		}

		void OnPress(bool isPressed) {
			if(isPressed) {
				pressStartTime = DateTime.Now;
				pressStartPos = UICamera.currentTouch.pos.x;
			}
			else {
				pressEndTime = DateTime.Now;
				pressEndPos = UICamera.currentTouch.pos.x;
				// Set on release and not cleared here.
				isPress = true;
			}
		}
	}
}
