/*
 * Plays a two-stage level-up animation each time the object is enabled. It waits for the
 * enemy-capture display to close, fills and fades one sprite, then plays an animator state and
 * fades that sprite, opens tutorial window 8 and disables itself.
 */
using UnityEngine;
using System.Collections;
using Core;

namespace App {
	public class LevelUpEffect : MonoBehaviour {
		[SerializeField]
		private GameObject wrap;
		[SerializeField]
		private UI2DSprite effect1;
		[SerializeField]
		private Animator effect2;
		
		[SerializeField]
		private float speed;
		[SerializeField]
		private GameObject getEnemy;

		private void OnEnable () {	
			SetEffect();
		}

		private void OnDisable() {
			Clear();
		}

		/// <summary>
		/// Restores the starting fill, alpha and animator state; running on both enable and disable
		/// lets each activation replay from the beginning.
		/// </summary>
		private void Clear() {
			StopAllCoroutines();
			effect1.fillAmount = 0;
			effect1.alpha = 1;
			effect2.Play("Empty");
			effect2.GetComponent<UI2DSprite>().alpha = 1;
		}

		private void SetEffect() {
			Clear();
			
			StartCoroutine(_SetEffect());
		}

		private IEnumerator _SetEffect() {
			yield return new WaitForSeconds(0.2f);
			if(getEnemy.activeSelf) {
				while(getEnemy.activeSelf) {
					yield return null;
				}
				yield return new WaitForSeconds(0.2f);
			}
			wrap.SetActive(true);
			Singleton<AudioManager>.Instance.se.LevelUp1();
			while(effect1.fillAmount < 1) {
				// speed is in units per second, so a speed of 0.5 fills the sprite, and later
				// fades each alpha, in about two seconds.
				effect1.fillAmount += speed * Time.deltaTime;
				yield return null;
			}
			yield return new WaitForSeconds(1.5f);
			while(effect1.alpha > 0) {
				effect1.alpha -= speed * Time.deltaTime;
				yield return null;
			}
			
			Singleton<AudioManager>.Instance.se.LevelUp2();
			effect2.Play("Effect2");
			yield return new WaitForSeconds(2.5f);
			var effect2Sprite = effect2.GetComponent<UI2DSprite>();
			while(effect2Sprite.alpha > 0) {
				effect2Sprite.alpha -= speed * Time.deltaTime;
				yield return null;
			}
			Singleton<Window.TutorialWindow>.Instance.Open(8, true);
			wrap.SetActive(false);
			// Disabling the object calls OnDisable, which resets everything for the next level up.
			gameObject.SetActive(false);
		}
	}
}
