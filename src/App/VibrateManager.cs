/*
 * Vibrates the device when the vibrate setting is on, either once or a set number of times spaced
 * by a delay in seconds.
 */
using UnityEngine;
using System.Collections;

namespace App {
	public class VibrateManager : ManagerBase<VibrateManager> {
		public void Vibrate() {
			if(Archive.Setting.Vibrate) {
				Handheld.Vibrate();
			}
		}
		
		public void Vibrate(int n, float interval) {
			StartCoroutine(_Vibrate(n, interval));
		}
		
		private IEnumerator _Vibrate(int n, float interval) {
			for(int i = 0; i < n; i++) {
				// The setting is checked again on each pulse.
				Vibrate();
				yield return new WaitForSeconds(interval);
			}
		}
	}
}
