/*
 * Plays a short fade-out each time the object is enabled. All sprites appear, then after 0.05 s
 * they are hidden one by one every 0.05 s, so three sprites take 0.2 s, and the object deactivates
 * itself. OnDisable stops the coroutine, so re-enabling restarts it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    public class StatusAnime : MonoBehaviour
    {
        [SerializeField]
        private List<UI2DSprite> spriteList;

        private void OnEnable()
        {
            this.StartCoroutine(Anime());
        }

        private void OnDisable()
        {
            this.StopAllCoroutines();
        }
        
        private System.Collections.IEnumerator Anime()
        {
            this.spriteList.ForEach(a => a.enabled = true);
            
            yield return new WaitForSeconds(0.05f);

            for (int i = 0; i < this.spriteList.Count; ++i)
            {
                this.spriteList[i].enabled = false;
                
                yield return new WaitForSeconds(0.05f);
            }

            this.gameObject.SetActive(false);
        }
    }
}
