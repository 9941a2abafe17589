/*
 * Fades a full-screen UITexture found under this object between transparent and opaque, one fade
 * at a time. While a fade runs, Active is true and every UICamera found at Awake is disabled,
 * which stops NGUI input until the fade ends.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Core
{
    public class NGUIScreenManager : MonoBehaviour
    {
        static readonly float fadeDuration = 0.5f;

        static NGUIScreenManager instance;
        static UITexture tex;
        static List<UICamera> cameraList;

        static bool _active;

        void Awake()
        {
            if (instance != null)
            {
                Debug.Log("NGUIScreenManager instance is already exists.");
                Destroy(this);
                return;
            }

            instance = this;

            tex = transform.GetComponentInChildren<UITexture>();

            cameraList = new List<UICamera>(FindObjectsOfType(typeof(UICamera)) as UICamera[]);
        }

        static void Tween(float duration, float to)
        {
            // A request made while a fade runs is ignored.
            if (Active)
            {
                return;
            }

            Active = true;

            // The finish callback clears Active, re-enabling the cameras.
            TweenAlpha.Begin(tex.gameObject, duration, to).onFinished.Add(new EventDelegate(() => { Active = false; }));
        }
        public static void Show()
        {
            // Ends a running fade first, so the screen is set at once.
            Active = false;
            Tween(0, 0);
            // Clears Active right away, so the cameras are enabled on return whenever the tween's
            // own callback runs.
            Active = false;
        }

        public static void Hide()
        {
            Active = false;
            Tween(0, 1);
            Active = false;
        }

        public static void Fadein()
        {
            // Alpha 0 makes the cover texture transparent, showing the screen.
            Tween(fadeDuration, 0);
        }

        public static void Fadeout()
        {
            Tween(fadeDuration, 1);
        }

        public static bool Active
        {
            get { return _active; }
            private set
            {
                foreach (var cam in cameraList)
                {
                    cam.enabled = !value;
                }

                _active = value;
            }
        }
    }
}
