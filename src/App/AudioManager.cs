/*
 * Groups the game's music and sound-effect clips, assigned in the Unity inspector, behind named
 * play calls such as bgm.Title() or se.Button(). Each named method hands exactly one clip to
 * Core.AudioManager. BGM calls go to PlayBGM and SE calls go to PlaySE, so this class only chooses
 * clips and never plays audio itself. Clip slots declared as lists are resolved to one clip picked
 * at random on each call. Callers reach it through the manager instance, as in
 * AudioManager.Instance.se.GameStart().
 */
using System.Collections.Generic;
using UnityEngine;

namespace App {
    /// <summary>
    /// Derives from ManagerBase with itself as the type argument, and Main reaches the single
    /// instance as AudioManager.Instance.
    /// </summary>
    public class AudioManager : ManagerBase<AudioManager> {
        /// <summary>
        /// Both groups are serialized nested objects filled in the inspector, and the properties
        /// below expose them read-only, so callers can play clips but cannot swap the groups.
        /// </summary>
        [SerializeField] private BGM _bgm = null;
        [SerializeField] private SE _se = null;

        public BGM bgm { get { return _bgm; } }
        public SE se { get { return _se; } }

        [System.Serializable]
        public class BGM {
            [SerializeField] private AudioClip title;
            [SerializeField] private AudioClip mapAndArea;
            [SerializeField] private AudioClip enemyAdvent;
            [SerializeField] private AudioClip enemyDiscovery;
            [SerializeField] private AudioClip note;

            /// <summary>
            /// Core must be written out because inside namespace App the bare name AudioManager
            /// resolves to this class, not to the player in Core.
            /// </summary>
            private void Play(AudioClip audioClip) {
                Core.AudioManager.PlayBGM(audioClip);
            }

            /// <summary>
            /// Picks an index from Core.Tools.Random.Int, bounded by the list count, and plays that
            /// clip as a single clip; an empty list has no valid index, so the list indexer throws.
            /// </summary>
            private void Play(List<AudioClip> audioClipList) {
                var audioClip = audioClipList[Core.Tools.Random.Int(audioClipList.Count)];
                Play(audioClip);
            }

            /// <summary>
            /// Only music can be stopped from here, since the SE group has no stop method.
            /// </summary>
            public void Stop() {
                Core.AudioManager.StopBGM();
            }

            public void Title() {
                Play(title);
            }

            public void MapAndArea() {
                Play(mapAndArea);
            }

            public void EnemyAdvent() {
                Play(enemyAdvent);
            }

            public void EnemyDiscovery() {
                Play(enemyDiscovery);
            }

            public void Note() {
                Play(note);
            }
        }

        /// <summary>
        /// Effects mirror the BGM group but route through Core.AudioManager.PlaySE. The enemyAdvent
        /// and enemyDiscovery slots exist in both groups as separate clips, so the music and the
        /// effect for one event are configured independently.
        /// </summary>
        [System.Serializable]
        public class SE {
            [SerializeField] private AudioClip button;
            [SerializeField] private AudioClip windowOpen;
            [SerializeField] private AudioClip windowClose;
            [SerializeField] private AudioClip gameStart;
            [SerializeField] private AudioClip selectArea;
            [SerializeField] private AudioClip mapToArea;
            [SerializeField] private AudioClip shopBuy;
            [SerializeField] private AudioClip albumPageChange;
            [SerializeField] private AudioClip albumAndNoteWindow;
            [SerializeField] private AudioClip settingSwitch;
            [SerializeField] private AudioClip settingClose;
            [SerializeField] private AudioClip recovery;
            [SerializeField] private AudioClip expFull;
            [SerializeField] private AudioClip levelUp1;
            [SerializeField] private AudioClip levelUp2;
            [SerializeField] private AudioClip pointUp;
            /// <summary>
            /// Attack and cat, like enemyAttack and enemySurprise below, hold several variants, and
            /// their play methods pick one at random per call, so each list needs at least one
            /// clip.
            /// </summary>
            [SerializeField] private List<AudioClip> attack;
            [SerializeField] private List<AudioClip> cat;
            [SerializeField] private AudioClip enemyStatus;
            [SerializeField] private AudioClip enemyCountdown;
            [SerializeField] private AudioClip enemyAdvent;
            [SerializeField] private AudioClip enemyDiscovery;
            [SerializeField] private AudioClip enemyDie;
            [SerializeField] private AudioClip enemyEscaped;
            [SerializeField] private List<AudioClip> enemyAttack;
            [SerializeField] private List<AudioClip> enemySurprise;

            private void Play(AudioClip audioClip) {
                Core.AudioManager.PlaySE(audioClip);
            }

            private void Play(List<AudioClip> audioClipList) {
                var audioClip = audioClipList[Core.Tools.Random.Int(audioClipList.Count)];
                Play(audioClip);
            }

            public void Button() {
                Play(button);
            }

            public void WindowOpen() {
                Play(windowOpen);
            }

            public void WindowClose() {
                Play(windowClose);
            }

            public void GameStart() {
                Play(gameStart);
            }

            public void SelectArea() {
                Play(selectArea);
            }

            public void MapToArea() {
                Play(mapToArea);
            }

            public void ShopBuy() {
                Play(shopBuy);
            }

            public void AlbumPageChange() {
                Play(albumPageChange);
            }

            public void AlbumAndNoteWindow() {
                Play(albumAndNoteWindow);
            }

            public void SettingSwitch() {
                Play(settingSwitch);
            }

            public void SettingClose() {
                Play(settingClose);
            }

            public void Recovery() {
                Play(recovery);
            }

            public void ExpFull() {
                Play(expFull);
            }

            public void LevelUp1() {
                Play(levelUp1);
            }

            public void LevelUp2() {
                Play(levelUp2);
            }

            public void PointUp() {
                Play(pointUp);
            }

            public void Attack() {
                Play(attack);
            }

            public void Cat() {
                Play(cat);
            }

            public void EnemyStatus() {
                Play(enemyStatus);
            }

            public void EnemyCountdown() {
                Play(enemyCountdown);
            }

            public void EnemyAdvent() {
                Play(enemyAdvent);
            }

            public void EnemyDiscovery() {
                Play(enemyDiscovery);
            }

            public void EnemyDie() {
                Play(enemyDie);
            }

            public void EnemyEscaped() {
                Play(enemyEscaped);
            }

            public void EnemyAttack() {
                Play(enemyAttack);
            }

            public void EnemySurprise() {
                Play(enemySurprise);
            }
        }

        /// <summary>
        /// Plays the button effect from a method on the manager itself, so a caller holding only
        /// the manager reference does not need to reach into the nested se group.
        /// </summary>
        public void ButtonEvent() {
            se.Button();
        }
    }
}
