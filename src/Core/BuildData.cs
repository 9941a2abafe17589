/*
 * Asset holding the build date text that BuildDateText displays.
 */
using UnityEngine;

namespace Core
{
    public class BuildData : ScriptableObject
    {
        public string Date;
    }
}
