/*
 * Measures frames per second in debug builds and shows the rate on a GUIText, with a four-finger
 * touch toggling between the number and empty text. Counter counts frames and turns the count into
 * a rate every half second of real time; Update feeds it one frame at a time and reads the rate
 * back through CurrentFps. In other builds Awake deactivates the whole GameObject.
 */
using UnityEngine;
using System.Linq;

namespace Core
{
    [RequireComponent(typeof(GUIText))]
    public class FPSCounter : MonoBehaviour
    {
        static readonly string display = "{0} FPS";

        Counter counter;

        void Awake()
        {
            // デバッグ時のみ
            if (Debug.isDebugBuild)
            {
                activeFlag = false;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        void Start()
        {
            counter = new Counter();
        }

        void Update()
        {
            CheckTouch();

            // FPS情報更新
            counter.Update();

            // テキスト更新
            if (activeFlag)
            {
                TextUpdate((int)CurrentFps);
            }
            else
            {
                TextClear();
            }
        }

        private void TextUpdate(int fps)
        {
            guiText.text = string.Format(display, fps);
        }

        private void TextClear()
        {
            guiText.text = string.Empty;
        }

        private void CheckTouch()
        {
            var touchingCount = Input.touches.Where(a => a.phase != TouchPhase.Ended && a.phase != TouchPhase.Canceled).Count();

            if (touchingCount == 0)
            {
                checkTouchFlag = true;
            }

            if (touchingCount >= 4 && checkTouchFlag)
            {
                checkTouchFlag = false;
                activeFlag = !activeFlag;
            }
        }

        private bool checkTouchFlag
        {
            get;
            set;
        }

        private bool activeFlag
        {
            get;
            set;
        }

        public float CurrentFps
        {
            // Reads 0 until Start has created the counter.
            get { return counter == null ? 0 : counter.CurrentFps; }
        }

        /// <summary>
        /// FPS算出クラス
        /// </summary>
        class Counter
        {
            /// <summary>
            /// Length in seconds of each measuring window; the rate is the frame count divided by
            /// this.
            /// </summary>
            static readonly float fpsMeasurePeriod = 0.5f;

            int fpsAccumulator;
            float fpsNextPeriod;

            public float CurrentFps
            {
                get;
                private set;
            }

            public Counter()
            {
                //初期化
                fpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
                // Counts the frame of creation, so the first window starts at one.
                Update();
            }

            /// <summary>
            /// fps計測
            /// </summary>
            public void Update()
            {
                // 計測
                ++fpsAccumulator;

                if (fpsNextPeriod < Time.realtimeSinceStartup)
                {
                    // E.g. 30 frames in a 0.5 second window give 60 FPS. A slow frame that ends
                    // late still adds its count to the window it closes.
                    CurrentFps = fpsAccumulator / fpsMeasurePeriod;
                    fpsAccumulator = 0;
                    // Advancing from the scheduled time rather than from now keeps windows evenly
                    // spaced; after a long stall, each following frame closes one window until the
                    // schedule catches up.
                    fpsNextPeriod += fpsMeasurePeriod;
                }
            }
        }
    }
}
