/*
 * A clickable cat placed in an area from pooled data. Set sizes, places, mirrors and starts the
 * cat's animation, then activates it. Clicking an active spawn point consumes it, adds player
 * experience, raises the archive's cat counters, and plays the vanish trigger, sound and shrink
 * tween. Each frame, the cat hides itself while an enemy is active, and its collider follows
 * whether the spawn point is active.
 */
using Core;
using System;
using UnityEngine;
namespace App
{
	public class Cat : MonoBehaviour
	{
		[SerializeField]
		private GameObject spriteWrap;
		[SerializeField]
		private UISprite uiSprite;
		[SerializeField]
		private Animator vanish;
		private CatManager.AreaInfo.Area.SpawnPoint spawnPoint;
		private void Update()
		{
			this.EnemyCheck();
			// Update runs only while the object is active, which happens only after Set has
			// assigned spawnPoint.
			base.collider.enabled = this.spawnPoint.active;
		}

		private void OnClick()
		{
			if (this.spawnPoint.active)
			{
				// Taking the spawn point first ties the click to it, and Update's collider check
				// reads the spawn point each frame.
				this.spawnPoint.Unset();
				Singleton<PlayerManager>.Instance.AddExp(PlayerManager.Type.Cat);
				Archive.Enemy.CatNum++;
                Archive.Enemy.AdventCatNum++;
                this.vanish.SetTrigger("Vanish");
                AudioManager.Instance.se.Cat();
                this.spriteWrap.GetComponent<TweenScale>().enabled = true;
                TweenScale.Begin(spriteWrap, 0.15f, Vector3.zero);
            }
        }

        private void EnemyCheck()
        {
            if (Archive.Enemy.Active)
            {
                Unset();
            }
        }

		public void Set(CatManager.AreaInfo.Area.SpawnPoint spawnPoint, Data.CatData.Cat cat, Vector2 position, float size)
		{
			if (spawnPoint.active && cat != null)
			{
				this.spawnPoint = spawnPoint;
				this.uiSprite.spriteName = cat.spriteName;
				this.uiSprite.MakePixelPerfect();
				// Mirrors the cat as its spawn point was drawn; the collider center x is negated
				// below to match the flip.
				bool reverse = spawnPoint.reverse;
				BoxCollider boxCollider = base.GetComponent<BoxCollider>();
                // The click area is 10% larger than the cat data's collider size.
                boxCollider.size = new Vector3(cat.colliderSize.x * 1.1f, cat.colliderSize.y * 1.1f, boxCollider.size.z);
                boxCollider.center = new Vector3(((!reverse) ? 1 : -1) * cat.colliderCenter.x, cat.colliderCenter.y, boxCollider.center.z);
				float offsetY = 0f;
				// Each sprite gets its own vertical nudge, and names not listed keep 0.
				switch (cat.spriteName)
				{
					case "kageneko_01":
						offsetY = 0f;
						break;
					case "kageneko_02":
						offsetY = 30f;
						break;
					case "kageneko_03":
						offsetY = 30f;
						break;
					case "kageneko_04":
						offsetY = 15f;
						break;
					case "kageneko_05":
						offsetY = 30f;
						break;
					case "kageneko_06":
						offsetY = -5f;
						break;
					case "kageneko_07":
						offsetY = 12f;
						break;
				}
                // The nudge is scaled by the same factor as the transform. For example,
                // kageneko_02 at size 1 gives 30 × 1.5 = 45.
                offsetY *= size * 1.5f;
                // Data y is negated. For example, position (100, 200) with offset 45 puts the cat
                // at y = -200 + 45 + 10 = -145.
                base.transform.localPosition = new Vector3(position.x, -position.y + offsetY + 10, 0f);
                base.transform.localScale = new Vector3(size * 1.5f, size * 1.5f, 1f); 
				this.uiSprite.transform.localEulerAngles = new Vector3(0f, reverse ? 180f : 0f, 0f);
				base.gameObject.SetActive(true);

                // A pooled cat may still be at zero scale from an earlier vanish, so the tween is
                // stopped and the scale reset.
                this.spriteWrap.GetComponent<TweenScale>().enabled = false;
                this.spriteWrap.transform.localScale = Vector3.one;

				// A random start phase and a speed of 0.9 to 1.1 keep the cats from animating in
				// step.
				this.uiSprite.animation["Cat"].normalizedTime = Tools.Random.Float(1f);
				this.uiSprite.animation["Cat"].speed = Tools.Random.Float(0.9f, 1.1f);
				this.vanish.Play("Empty");
				// Hides the cat at once if an enemy is already active.
				this.EnemyCheck();
				return;
			}
			this.Unset();
		}

		public void Unset()
		{
			// Zero scale and position leave the pooled object collapsed until the next Set.
			base.transform.localPosition = Vector3.zero;
			base.transform.localScale = Vector3.zero;
			base.gameObject.SetActive(false);
		}
	}
}
