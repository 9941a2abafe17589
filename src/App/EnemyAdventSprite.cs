/*
 * Swaps a sprite between two names set in the inspector: Set(true) shows the enemy advent sprite
 * and Set(false) shows the normal one.
 */
using UnityEngine;

namespace App
{
    public class EnemyAdventSprite : MonoBehaviour
    {
        [SerializeField]
        private UISprite sprite;

        [SerializeField]
        private string normal;
        
        [SerializeField]
        private string enemyAdvent;
        
        public void Set(bool flag)
        {
            this.sprite.spriteName = flag ? this.enemyAdvent : this.normal;
        }
    }
}
