/*
 * Pulsing icon. While enabled, a coroutine waits a random delay, then shows the sprite at full
 * size and alpha. It tweens both to zero over a random time and pauses before the next pulse.
 */
using UnityEngine;
using System.Collections;

namespace App
{
	public class MapEnemyIcon : MonoBehaviour
	{
		[SerializeField]
		UISprite sprite = null;

		[SerializeField]
		float minTweenTime = 0.8f;
		[SerializeField]
		float maxTweenTime = 1.2f;

		[SerializeField]
		float minNextTime = 0.2f;
		[SerializeField]
		float maxNextTime = 0.5f;

		void OnEnable ()
		{
			StartCoroutine("Anime");
		}

		void OnDisable ()
		{
			StopCoroutine("Anime");
		}

		IEnumerator Anime ()
		{
			// 非アクティブ状態から
			sprite.transform.localScale = Vector3.zero;
			sprite.alpha = 0;
			// A random first delay based on maxTweenTime + maxNextTime staggers icons that are
			// enabled together.
			yield return new WaitForSeconds(Core.Tools.Random.Float(maxTweenTime + maxNextTime));

			// 無限ループ
			while(true)
			{
				float tweenTime = Core.Tools.Random.Float(minTweenTime, maxTweenTime);
				float nextTime = Core.Tools.Random.Float(minNextTime, maxNextTime);

				// 状態戻す
				sprite.transform.localScale = Vector3.one;
				sprite.alpha = 1;
				// Holds the full sprite for a fifth of the tween time, e.g. 0.2 s for a 1 s tween,
				// before shrinking starts.
				yield return new WaitForSeconds(tweenTime / 5f);

				// ピヨーンと膨らませながら
				TweenScale.Begin(sprite.gameObject, tweenTime, Vector3.zero);

				// 段々消えていく
				TweenAlpha.Begin(sprite.gameObject, tweenTime, 0);

				// 次までの待ち時間
				yield return new WaitForSeconds(tweenTime + nextTime);
			}
		}
	}
}
