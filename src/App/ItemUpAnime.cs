/*
 * Pops a sprite: Play grows it to 1.1, 1.2, 1.3 and 1.4 times its size, holding each step for 0.05
 * s, then snaps it back to 1. Stop cancels the coroutine and resets the scale, so stopping
 * mid-animation leaves the sprite at normal size.
 */
using Core.Extend;
using UnityEngine;

namespace App
{
    public class ItemUpAnime : MonoBehaviour
    {
        [SerializeField]
        private Transform sprite;

        public void Play()
        {
            this.StartCoroutine(_Play());
        }
        
        private System.Collections.IEnumerator _Play()
        {
            this.SetLocalScale(this.sprite, 1f);

            for (int i = 0; i < 4; ++i)
            {
                float scale = 1f + (0.1f * (i + 1f));

                this.SetLocalScale(this.sprite, scale);
                
                yield return new WaitForSeconds(0.05f);
            }

            this.SetLocalScale(this.sprite, 1f);
        }

        private void SetLocalScale(Transform trans, float scale)
        {
            trans.SetLocalScale(scale, scale, scale);
        }
        
        public void Stop()
        {
            this.StopAllCoroutines();

            this.SetLocalScale(this.sprite, 1f);
        }
    }
}
