/*
 * Shows the build date from a BuildData asset in debug builds, hidden until a four-finger touch
 * toggles it; in other builds it disables both the text and itself.
 */
using UnityEngine;
using System.Linq;

namespace Core
{
    [RequireComponent(typeof(GUIText))]
    public class BuildDateText : MonoBehaviour
    {
        [SerializeField]
        private BuildData buildData;

        void Awake()
        {
            activeFlag = false;

            // デバッグ時のみ、ビルド日時を表示する
            if (Debug.isDebugBuild)
            {
                guiText.text = "Build: " + buildData.Date;
            }
            else
            {
                guiText.enabled = false;
                enabled = false;
            }
        }

        void Update()
        {
            guiText.enabled = CheckTouch();
        }

        private bool CheckTouch()
        {
            // Counts fingers still on the screen; ended or canceled touches are not counted.
            var touchingCount = Input.touches.Where(a => a.phase != TouchPhase.Ended && a.phase != TouchPhase.Canceled).Count();

            if (touchingCount == 0)
            {
                // Re-arms the toggle only once all fingers are lifted, so holding four fingers
                // flips visibility once rather than every frame; the first toggle also needs a
                // frame with no touches.
                checkTouchFlag = true;
            }

            if (touchingCount >= 4 && checkTouchFlag)
            {
                checkTouchFlag = false;
                activeFlag = !activeFlag;
            }

            return activeFlag;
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
    }
}
