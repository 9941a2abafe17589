/*
 * Shows a new-entry badge whenever some enemy has been captured but not yet seen in the album,
 * rechecking the archive every 31 frames rather than every frame.
 */
using App.Archive;
using App.Data;
using UnityEngine;

namespace App
{
    public class UIAlbumNew : MonoBehaviour
    {
        [SerializeField]
        private EnemyData enemyData;

        private UISprite sprite;

        private int counter;

        private void Awake()
        {
            this.sprite = this.GetComponent<UISprite>();
        }
        
        private void Start()
        {
            // Starting above the threshold and calling Update at once makes the first check happen
            // immediately instead of 31 frames later.
            this.counter = 1000;

            this.Update();
        } 

        private void Update()
        {
            ++this.counter;
            // The counter resets to 0 on each check, so checks follow every 31 frames.
            if (30 < this.counter)
            {
                this.counter = 0;

                bool active = false;

                foreach (EnemyData.Enemy enemy in this.enemyData.EnemyList)
                {
                    if (this.CaptureCheck(enemy.Id) && !this.SawCheck(enemy.Id))
                    {
                        active = true;
                        break;
                    }
                }

                this.sprite.enabled = active;
            }
        }

        private bool CaptureCheck(int id)
        {
            return Archive.Enemy.GetCaptureNum(id) > 0;
        }

        private bool SawCheck(int id)
        {
            return Archive.Enemy.GetSawAlbum(id);
        }
    }
}
