/*
 * Sets the target frame rate once at Awake, then disables itself since nothing runs per frame.
 */
using UnityEngine;

namespace Core
{
    public class FPSSetting : MonoBehaviour
    {
        [SerializeField]
        private int fps = 60;

        void Awake()
        {
            Application.targetFrameRate = fps;
            enabled = false;
        }
    }
}
