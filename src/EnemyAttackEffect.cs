/*
 * Hides its object 0.1 seconds after each enable; disabling it earlier stops the pending hide.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttackEffect : MonoBehaviour {
	private void OnEnable() {
		StartCoroutine(DieDelay());
	}

	private void OnDisable() {
		StopAllCoroutines();
	}

	private IEnumerator DieDelay() {
		yield return new WaitForSeconds(0.1f);
		gameObject.SetActive(false);
	}
}
