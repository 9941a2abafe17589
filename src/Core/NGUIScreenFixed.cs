/*
 * Fits the camera's viewport to the configured manual aspect ratio, adding bars at the top and
 * bottom or at the sides, and keeps the UIRoot height in step with the manual height in the
 * editor.
 */
using UnityEngine;

namespace Core
{
    public class NGUIScreenFixed : MonoBehaviour
    {
        private enum FixedStyle
        {
            Both,
            Width,
            Height,
        }

        [SerializeField]
        private UIRoot root;
        [SerializeField]
        private Camera cam;
        [SerializeField]
        private FixedStyle fixedStyle;

        [SerializeField]
        private int manualWidth = 640;
        [SerializeField]
        private int manualHeight = 1136;

        void Awake()
        {
            if (cam)
            {
                decimal manRatio = (decimal)manualHeight / manualWidth;
                decimal screenRatio = (decimal)Screen.height / Screen.width;

                // The screen is taller than the target, so the view is shrunk vertically and
                // centered.
                if (manRatio < screenRatio)
                {
                    decimal ratio = manRatio / screenRatio;
                    cam.rect = new Rect(0, (float)((1 - ratio) * 0.5M), 1, (float)ratio);
                }
                else if (screenRatio < manRatio)
                {
                    // E.g. a 768x1024 screen (1.333) against 640x1136 (1.775) gives 0.751, so the
                    // view is 0.751 wide starting at x 0.124.
                    decimal ratio = screenRatio / manRatio;
                    cam.rect = new Rect((float)((1 - ratio) * 0.5M), 0, (float)ratio, 1);
                }
                else
                {
                    cam.rect = new Rect(0, 0, 1, 1);
                }

                // Width drops the top and bottom bars and Height drops the side bars; Both keeps
                // whichever bars were set.
                switch (fixedStyle)
                {
                    case FixedStyle.Width:
                        cam.rect = new Rect(cam.rect.x, 0, cam.rect.width, 1);
                        break;
                    case FixedStyle.Height:
                        cam.rect = new Rect(0, cam.rect.y, 1, cam.rect.height);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs in the editor when inspector values change, so the root follows manualHeight
        /// without entering play mode.
        /// </summary>
        void OnValidate()
        {
            if (root)
            {
                root.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
                root.manualHeight = manualHeight;
            }
        }
    }
}
