/*
 * Singleton audio player that builds its AudioSources on its GameObject at Awake: two looping
 * sources for background music and a fixed pool of sound-effect sources. The static Play and Stop
 * methods work on those lists, so Awake must have run first or the lists are null. Volume and mute
 * settings are read from Archive and reapplied to every source each frame in Update, combining the
 * master setting with the BGM or SE one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Core
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Size of the sound-effect pool, which caps how many effects can play at once.
        /// </summary>
        static readonly int SeMaxNum = 32;

        public static class BGM
        {
            public static float Volume
            {
                get { return Archive.GetFloat("Audio_BGM_Volume", 1f); }
                // Values set here are clamped to 0..1 before storing; e.g. 1.5 is stored as 1.
                set { Archive.SetFloat("Audio_BGM_Volume", Mathf.Clamp(value, 0, 1)); }
            }
            public static bool Mute
            {
                get { return Archive.GetBool("Audio_BGM_Mute", false); }
                set { Archive.SetBool("Audio_BGM_Mute", value); }
            }
        }

        public static class SE
        {
            public static float Volume
            {
                get { return Archive.GetFloat("Audio_SE_Volume", 1f); }
                set { Archive.SetFloat("Audio_SE_Volume", Mathf.Clamp(value, 0, 1)); }
            }
            public static bool Mute
            {
                get { return Archive.GetBool("Audio_SE_Mute", false); }
                set { Archive.SetBool("Audio_SE_Mute", value); }
            }
        }

        public static class Master
        {
            public static float Volume
            {
                get { return Archive.GetFloat("Audio_Master_Volume", 1f); }
                set { Archive.SetFloat("Audio_Master_Volume", Mathf.Clamp(value, 0, 1)); }
            }
            public static bool Mute
            {
                get { return Archive.GetBool("Audio_Master_Mute", false); }
                set { Archive.SetBool("Audio_Master_Mute", value); }
            }
        }

        /// <summary>
        /// Wraps one AudioSource with its own volume factor and mute flag, which SetAudioVolume
        /// combines with the group setting.
        /// </summary>
        class Audio
        {
            public float volume = 1f;
            public AudioSource audioSource;
            public bool mute;

            public Audio(AudioSource audioSource)
            {
                this.audioSource = audioSource;
            }
        }

        static AudioManager instance;

        static List<Audio> bgmAudioList;
        static List<Audio> seAudioList;

        void Awake()
        {
            if (instance != null)
            {
                Debug.Log("SoundManager instance is already exists.");
                // Removes only this duplicate component; the first instance and its static lists
                // stay in use.
                Destroy(this);
                return;
            }

            instance = this;

            // BGM

            bgmAudioList = new List<Audio>();
            
            // 2台用意しておく
            for (int i = 0; i < 2; i++)
            {
                var bgmAudioSource = gameObject.AddComponent<AudioSource>();

                bgmAudioSource.loop = true;
                
                var bgm = new Audio(bgmAudioSource);

                bgmAudioList.Add(bgm);
            }

            // SE

            seAudioList = new List<Audio>();

            for (int i = 0; i < SeMaxNum; i++)
            {
                var seAudioSource = gameObject.AddComponent<AudioSource>();

                var se = new Audio(seAudioSource);

                seAudioList.Add(se);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Master and group volumes multiply, and either mute silences the group, so muting
            // master silences everything.
            this.SetAudioVolume(bgmAudioList, Master.Volume*BGM.Volume, Master.Mute || BGM.Mute);
            this.SetAudioVolume(seAudioList, Master.Volume*SE.Volume, Master.Mute || SE.Mute);
        }

        void SetAudioVolume(Audio audio, float volume)
        {
            this.SetAudioVolume(audio, volume, false);
        }

        void SetAudioVolume(Audio audio, float volume, bool mute)
        {
            // Final volume is the source's own factor times the group volume; e.g. master 0.5 and
            // BGM 0.8 give 0.4 for a source whose factor is 1. A group volume of exactly 0 forces
            // 0.
            audio.audioSource.volume = volume == 0 ? 0 : audio.volume * volume;
            // Either the group mute or the source's own mute silences it.
            audio.audioSource.mute = mute || audio.mute;
        }

        void SetAudioVolume(List<Audio> audioList, float volume)
        {
            this.SetAudioVolume(audioList, volume, false);
        }

        void SetAudioVolume(List<Audio> audioList, float volume, bool mute)
        {
            foreach (var o in audioList)
            {
                this.SetAudioVolume(o, volume, mute);
            }
        }

        /// <summary>
        /// BGM再生.
        /// </summary>
        public static void PlayBGM(AudioClip bgm)
        {
            // Replaying the clip already assigned does nothing, so the music does not restart from
            // the beginning.
            if (bgmAudioList[0].audioSource.clip != bgm)
            {
                // 現在のBGMを停止
                bgmAudioList[0].audioSource.Stop();

                // BGM再生
                bgmAudioList[0].audioSource.clip = bgm;
                bgmAudioList[0].audioSource.Play();
            }
        }

        /// <summary>
        /// BGM停止.
        /// </summary>
        public static void StopBGM()
        {
            bgmAudioList[0].audioSource.Stop();
            // Clearing the clip lets a later PlayBGM with the same clip start it again instead of
            // being skipped by the clip check.
            bgmAudioList[0].audioSource.clip = null;
        }

        /// <summary>
        /// SE再生.
        /// </summary>
        public static void PlaySE(AudioClip se)
        {
            // Uses the first source that isn't playing; if every source is busy, the effect is
            // dropped without notice.
            foreach (var seAudio in seAudioList)
            {
                if (!seAudio.audioSource.isPlaying)
                {
                    seAudio.audioSource.clip = se;
                    seAudio.audioSource.Play();
                    return;
                }
            }
        }

        /// <summary>
        /// SE停止.
        /// </summary>
        public static void StopAllSE()
        {
            foreach (var seAudio in seAudioList)
            {
                // Stopping makes every source count as free for the next PlaySE.
                seAudio.audioSource.Stop();
                seAudio.audioSource.clip = null;
            }
        }
    }
}
