/*
 * The enemy that appears in an area, driven by the shared state in Archive.Enemy. Set shows it
 * only when the archive places the active enemy in this area. It then positions the enemy, picks
 * the rare, first or repeat animation, opens tutorials and looks up the attack interval for the
 * enemy's level. While health and activity remain, Update attacks the player at random intervals
 * and scales the enemy by its remaining health. If the enemy stops being active, Update plays the
 * death animation as an escape. Each click removes one health, and the last click records the
 * capture and opens the capture panel.
 */
using Core;
using Core.Extend;
using System;
using UnityEngine;
namespace App
{
    class Enemy : MonoBehaviour
    {
        [SerializeField]
        private Data.EnemyData enemyData;
        [SerializeField]
        private Transform wrap;
        [SerializeField]
        private Animator enemyAnimator;
        [SerializeField]
        private Animator enemyEffectAnimator;
        [SerializeField]
        private Animator multipleEffectAnimator;
        [SerializeField]
        private GameObject attackEffect;

        private Data.EnemyData.Enemy enemy;
        
        private float attackTimer;

        private Data.EnemyData.AttackInterval attackInterval;
        private float _attackTime;

        private void Update()
        {
            if (Main.Instance.pause)
            {
                return;
            }

            // DieAnime sets Health to 0, so the escape branch below runs for one frame only.
            if (Archive.Enemy.Health > 0)
            {
                if (Archive.Enemy.Active)
                {
                    this.attackTimer += Time.deltaTime;
                    // Attacks when the elapsed time passes the current random interval, then rolls
                    // a new interval.
                    if (this.attackTime < this.attackTimer)
                    {
                        this.attackTimer = 0;
                        this.enemyAnimator.SetTrigger("Attack");
                        this.enemyEffectAnimator.SetTrigger("Attack");
                        AudioManager.Instance.se.EnemyAttack();
                        VibrateManager.Instance.Vibrate();
                        // Each attack takes the enemy's Attack value from the player's health.
                        Archive.Player.health -= enemy.Attack;
                        SetAttackTime();
                        attackEffect.SetActive(true);
                    }
                    // Scale follows the remaining health. For example, health 10 gives 10 × 0.05 +
                    // 0.3 = 0.8.
                    var s = Archive.Enemy.Health * 0.05f + 0.3f;
                    this.wrap.SetLocalScale(s, s, s);
                }
                else
                {
                    this.DieAnime();
                    AudioManager.Instance.se.EnemyEscaped();
                    // 逃げる場合
                    AudioManager.Instance.bgm.MapAndArea();
                }
            }
        }

        private void OnDisable()
        {
            this.enemyAnimator.Play("Empty");
            this.enemyEffectAnimator.Play("Empty");
            this.multipleEffectAnimator.Play("Empty");
        }

        private void OnClick()
        {
            // Clicks count only while the enemy is active with health left, so clicks after death
            // are ignored.
            if (Archive.Enemy.Active && 0 < Archive.Enemy.Health)
            {
                Archive.Enemy.Health--;
                if (Archive.Enemy.Health > 0)
                {
                    this.enemyAnimator.SetTrigger("Damage");
                    AudioManager.Instance.se.Attack();
                }
                else
                {
                    this.DieAnime();
                    AudioManager.Instance.se.EnemyDie();
                    Singleton<EnemyManager>.Instance.Get();
                    Singleton<AreaController>.Instance.OpenGetEnemy();
                }
            }
        }

        private void DieAnime()
        {
            Archive.Enemy.Health = 0;
            // The death pose uses the enemy's full data health with a larger factor. For example,
            // health 10 gives 0.9.
            var s = enemy.Health * 0.06f + 0.3f;
            this.wrap.SetLocalScale(s, s, s);
            this.enemyAnimator.SetTrigger("Die");
            this.enemyEffectAnimator.SetTrigger("Die");
            this.multipleEffectAnimator.Play("Empty");
        }

        public void Set(int areaId)
        {
            enemy = null;
            // Only the area the archive records for the enemy shows it, and every other area hides
            // this object.
            if (areaId == Archive.Enemy.AreaId)
            {
                enemy = enemyData.EnemyList.Find(a => a.Id == Archive.Enemy.Id);
            }
            
            if (Archive.Enemy.Active && enemy != null)
            {
                Singleton<App.Window.TutorialWindow>.Instance.Open(6, true);
                if (Archive.Enemy.Rare)
                {
                    Singleton<App.Window.TutorialWindow>.Instance.Open(11, true);
                }
                Data.EnemyData.Enemy.Area area = null;

                // The priority area is checked first, and the area list is searched only when it
                // does not match.
                if (enemy.PriorityArea.id == areaId)
                {
                    area = enemy.PriorityArea;
                }
                else
                {
                    area = enemy.AreaList.Find(a => a.id == areaId);
                    if (area == null)
                    {
                        Debug.LogError("null");
                    }
                }

                // Data y is negated, in the same way as cat positions.
                gameObject.transform.localPosition = new Vector3(area.position.x, -area.position.y, 0);
                gameObject.SetActive(true);

                enemyAnimator.Play("Wait");
                enemyEffectAnimator.Play("Wait");

                int captureNum = Archive.Enemy.GetCaptureNum(enemy.Id);
                // Rare overrides the capture count, and otherwise a never-captured enemy plays
                // "1st" and any other plays "2nd".
                enemyAnimator.SetTrigger(Archive.Enemy.Rare ? "Rare" : (captureNum == 0 ? "1st" : "2nd"));
                enemyEffectAnimator.SetTrigger(Archive.Enemy.Rare ? "Rare" : (captureNum == 0 ? "1st" : "2nd"));

                // The multiple-arrival effect plays when more than one enemy came.
                multipleEffectAnimator.Play(Archive.Enemy.AdventNum > 1 ? "Start" : "Empty");

                attackInterval = enemyData.attackIntervalList.Find((Data.EnemyData.AttackInterval a) => a.level == enemy.Level);

                // Found stays true after the first discovery. Re-entering the area keeps the
                // running timer and interval instead of restarting them.
                if (!Archive.Enemy.Found)
                {
                    SetAttackTime();
                    attackTimer = 0;
                }

                AudioManager.Instance.bgm.EnemyDiscovery();
                AudioManager.Instance.se.EnemyDiscovery();
                Archive.Enemy.Found = true;
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        private float attackTime
        {
            get
            {
                return _attackTime;
            }
        }

        private void SetAttackTime()
        {
            // Picks a time between the level's minimum and maximum, halved when more than one
            // enemy came. For example, a roll of 6 s becomes 3 s.
            _attackTime = Core.Tools.Random.Float(attackInterval.minTime, attackInterval.maxTime);
            if (Archive.Enemy.AdventNum > 1)
            {
                _attackTime /= 2f;
            }
            Debug.Log("attackTime: " + attackTime);
        }
    }
}
