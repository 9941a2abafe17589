/*
 * Maps string keys to display messages stored as a Unity asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Data {
    public class TextData : ScriptableObject {
        [SerializeField] private List<Text> textList = null;

        [System.Serializable]
        public class Text {
            [SerializeField] private string key;
            [SerializeField] private string message;

            public string Key { get { return key; } }
            public string Message { get { return message; } }
        }

        public List<Text> TextList { get { return textList; } }

        /// <summary>
        /// Does a linear search by exact key. On duplicate keys the first match wins, and an
        /// unknown key gives string.Empty rather than null.
        /// </summary>
        public string GetText(string key) {
            var text = TextList.Find(a => a.Key == key);
            return text != null ? text.Message : string.Empty;
        }
    }
}
