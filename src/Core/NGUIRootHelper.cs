/*
 * Makes the UIRoot's manual height follow the screen's aspect ratio at a fixed manual width,
 * computed once at Start.
 */
using UnityEngine;

namespace Core
{
    [RequireComponent(typeof(UIRoot))]
    public class NGUIRootHelper : MonoBehaviour
    {
        private UIRoot uiRoot;

        [SerializeField]
        private int manualWidth = 640;

        void Awake()
        {
            uiRoot = GetComponent<UIRoot>();

            uiRoot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
        }

        void Start()
        {
            UpdateHeight();
        }

        private void UpdateHeight()
        {
            decimal aspect = (decimal)Screen.height / Screen.width;

            // E.g. width 640 on a 1080x1920 screen gives 640 x 1.777... = 1137.7, truncated to
            // 1137.
            var height = (int)(manualWidth * aspect);

            if (uiRoot.manualHeight != height)
            {
                uiRoot.manualHeight = height;
            }
        }
    }
}
