/*
 * Calls Archive.Save when the application is paused or quits, so stored values are written before
 * it exits.
 */
using UnityEngine;

namespace Core
{
    public class ArchiveSave : MonoBehaviour
    {
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                Archive.Save();
            }
        }

        void OnApplicationQuit()
        {
            Archive.Save();
        }
    }
}
