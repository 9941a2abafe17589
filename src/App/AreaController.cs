/*
 * Sets up an area screen. Awake builds a pool of 20 inactive cat objects. Set marks the area as
 * current and shows the first-visit tutorial when no enemy is active. It loads the background,
 * then pairs each pooled cat with the runtime spawn point at the same index. Each such cat takes
 * its sprite from the cat data and its position and size from the area's spawn point with a
 * matching id. Set then places the enemy and hint for the area and moves the area's hint flag from
 * new to seen. The fish tutorial is either shown at once or deferred to the capture-close flow.
 */
using Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace App
{
    public class AreaController : ControllerBase<AreaController>
    {
        [SerializeField]
        private Data.AreaData areaData;
        [SerializeField]
        private Data.CatData catData;
        [SerializeField]
        private GetEnemy getEnemy;
        [SerializeField]
        private GetEnemyClose getEnemyClose;
        [SerializeField]
        private Cat cat;
        [SerializeField]
        private GameObject catWrap;
        [SerializeField]
        private UITexture background;
        [SerializeField]
        private Enemy enemy;
        [SerializeField]
        private Hint hint;
        private List<Cat> catList;

        private void Awake()
        {
            base.Awake();
            this.catList = new List<Cat>();
            // The pool is fixed at 20, so spawn points past index 19 are never shown.
            for (int i = 0; i < 20; i++)
            {
                GameObject catObject = Tools.CreateObject(this.cat.gameObject, this.catWrap);
                this.catList.Add(catObject.GetComponent<Cat>());
                // Names run Cat_00 to Cat_19 from the two-digit format.
                catObject.name = string.Format("Cat_{0:D2}", i);
                catObject.SetActive(false);
            }
        }

        public void Set(int areaId)
		{
            if (!Archive.Enemy.Active)
            {
                Singleton<App.Window.TutorialWindow>.Instance.Open(3, true);
            }
            this.areaId = areaId;
			Data.AreaData.Area area = this.areaData.AreaList.Find((Data.AreaData.Area a) => a.Id == areaId);
			// Logs the missing area id with this object as the context.
			if (area == null)
			{
				Debug.LogError(string.Format("area{0} is it null!!", areaId), base.gameObject);
			}
			this.background.mainTexture = area.Background;
			List<CatManager.AreaInfo.Area.SpawnPoint> spawnPointList = CatManager.GetArea(areaId).spawnPointList;
			for (int i = 0; i < this.catList.Count; i++)
			{
				// A pooled cat with no spawn point at its index is hidden.
				CatManager.AreaInfo.Area.SpawnPoint spawnPoint = (spawnPointList.Count > i) ? spawnPointList[i] : null;
				if (spawnPoint != null)
				{
					if (spawnPoint.active)
					{
						// If no cat entry matches the spawn point's cat id, cat is null and
						// Cat.Set hides that object.
						Data.CatData.Cat cat = this.catData.catList.Find((Data.CatData.Cat a) => a.id == spawnPoint.catId);
						Data.AreaData.Area.SpawnPoint spawnPointData = area.SpawnPointList.Find((Data.AreaData.Area.SpawnPoint a) => a.Id == spawnPoint.id);
						// The area data must hold a spawn point with the same id as each active
						// runtime spawn point, or spawnPointData is null here.
						this.catList[i].Set(spawnPoint, cat, spawnPointData.Position, spawnPointData.Size);
					}
					else
					{
						this.catList[i].Unset();
					}
				}
				else
				{
					this.catList[i].Unset();
				}
			}
			this.enemy.Set(areaId);
            this.hint.Set(areaId);
            // The new-hint flag for the area is cleared and recorded as seen once the area is
            // shown.
            if (Archive.Hint.GetViewArea(areaId))
            {
                Archive.Hint.SetViewArea(areaId, false);
                Archive.Hint.SetViewWasArea(areaId, true);
            }
		}

		public void OpenGetEnemy()
		{
			this.getEnemy.gameObject.SetActive(true);
        }

        public void SetAddFishTutorial()
        {
            base.StartCoroutine(_SetAddFishTutorial());
        }
        /// <summary>
        /// Waits one frame, then checks state. If an enemy is active or the capture panel is
        /// showing, tutorial 9 is left for GetEnemyClose to open after the capture messages.
        /// Otherwise it opens now.
        /// </summary>
        IEnumerator _SetAddFishTutorial()
        {
            yield return null;
            if (Archive.Enemy.Active || getEnemy.gameObject.activeSelf)
            {
                getEnemyClose.addFishTutorial = true;
            }
            else
            {
                Singleton<App.Window.TutorialWindow>.Instance.Open(9, true);
            }
        }

        /// <summary>
        /// Holds the id from the last Set.
        /// </summary>
        public int areaId
        {
            get;
            set;
        }
    }
}
