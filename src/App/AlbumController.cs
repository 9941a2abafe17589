/*
 * Pages through a grid of album slots, one enemy per slot. Awake works out the page range from the
 * enemy count and slot count, finds the lowest enemy id, and starts on the first page. OnEnable
 * redraws the current page and picks the music by whether an enemy is active. Each frame a swipe
 * may turn the page, and PageBack and PageForward do the same from buttons. Set gives the slots
 * consecutive enemy ids and hides the arrow at either end. OpenAlbum shows the detail popup, which
 * blocks swiping while it is open.
 */
using Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace App
{
    public class AlbumController : ControllerBase<AlbumController>
    {
        [SerializeField]
        private Data.TextData textData;
        [SerializeField]
        private Data.EnemyData enemyData;
        [SerializeField]
        private AlbumInfo albumInfo;
        [SerializeField]
        private List<Album> albumList;
        [SerializeField]
        private UISprite pageSprite;
        [SerializeField]
        private string pageSpritePrefix;
        [SerializeField]
        private GameObject leftButton;
        [SerializeField]
        private GameObject rightButton;
        private int minPageId;
        private int maxPageId;
        private int minEnemyId;
        private int _pageId;
        /// <summary>
        /// Starts above the 0.5 s cooldown so the first swipe is not ignored.
        /// </summary>
        private float swipeTimer = 1f;

        private void Awake()
        {
            base.Awake();
            this.minPageId = 0;
            // The last page index is the ceiling of enemies over slots, minus one. For example, 20
            // enemies in 6 slots gives ceil(3.33) = 4, so pages run from 0 to 3.
            this.maxPageId = Mathf.CeilToInt((float)this.enemyData.EnemyList.Count / this.albumList.Count) - 1;
            // Needs at least one enemy, because entry 0 seeds the search for the lowest id.
            this.minEnemyId = this.enemyData.EnemyList[0].Id;
            this.enemyData.EnemyList.ForEach(delegate(Data.EnemyData.Enemy a)
            {
                this.minEnemyId = Mathf.Min(this.minEnemyId, a.Id);
            });
            this.pageId = this.minPageId;
        }
        private void OnEnable()
        {
            this.Set(this.pageId);
            if (Archive.Enemy.Active)
            {
                AudioManager.Instance.bgm.EnemyAdvent();
                return;
            }
            AudioManager.Instance.bgm.MapAndArea();
        }

        private int pageId
        {
            get
            {
                return this._pageId;
            }
            set
            {
                // Clamping keeps the page in range, so a step past either end leaves the value
                // unchanged. PageBack and PageForward detect that case by comparing against the
                // old value.
                this._pageId = Mathf.Clamp(value, this.minPageId, this.maxPageId);
            }
        }

        private void Update()
        {
            this.Swipe();
        }
        private void Swipe()
        {
            swipeTimer += Time.deltaTime;
            // Swipes are ignored while the detail popup is open and for 0.5 s after a swipe turns
            // the page.
            if (albumInfo.gameObject.activeSelf || swipeTimer < 0.5f)
            {
                return;
            }

            if (App.Swipe.isPress)
            {
                // Clearing the flag means each press is handled only once.
                App.Swipe.isPress = false;
                var s = App.Swipe.Check();
                if (s == App.Swipe.Status.Left)
                {
                    swipeTimer = 0;
                    PageBack();
                }
                else if (s == App.Swipe.Status.Right)
                {
                    swipeTimer = 0;
                    PageForward();
                }
            }
        }

        private void Set(int pageId)
        {
            this.pageSprite.spriteName = this.pageSpritePrefix + (pageId + 1);
            int slotNum = this.albumList.Count;
            foreach (Album album in this.albumList)
            {
                // The slot number is the album's position in the list, which Set uses to offset
                // the enemy id.
                int slot = this.albumList.IndexOf(album);
                // A slot on page p shows enemy minEnemyId + p * slotNum + slot, e.g. with min id 1
                // and 6 slots, page 1 slot 2 is id 9.
                album.Set(this.minEnemyId + pageId * slotNum + slot);
            }
            // Each arrow is hidden on the page it cannot leave, and both are hidden when there is
            // only one page.
            this.leftButton.SetActive(pageId != this.minPageId);
            this.rightButton.SetActive(pageId != this.maxPageId);
        }

        public void PageBack()
        {
            int prevPageId = pageId;
            pageId--; 
            // The redraw and sound happen only when the clamp let the page change, so pressing
            // back on the first page does nothing.
            if (pageId != prevPageId)
            {
                this.Set(this.pageId);
                AudioManager.Instance.se.AlbumPageChange();
            }
        }

        public void PageForward()
        {
            int prevPageId = pageId;
            pageId++;
            if (pageId != prevPageId)
            {

                this.Set(this.pageId);
                AudioManager.Instance.se.AlbumPageChange();
            }
        }

        /// <summary>
        /// Redraws the current page without moving, so slots can show new capture data.
        /// </summary>
        public void PageUpdate()
        {
            this.Set(this.pageId);
        }

        public void OpenAlbum(int enemyId)
        {
            albumInfo.gameObject.SetActive(true);
            albumInfo.Set(enemyId);
        }
    }
}
