/*
 * Stores tutorial pages as a Unity asset and finds one by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Data {
    public class TutorialData : ScriptableObject {
        [SerializeField] private List<Tutorial> _tutorialList = null;

        [System.Serializable]
        public class Tutorial {
            [SerializeField] private int _id;
            [SerializeField] private int _number;
            [SerializeField] private string _title;
            [SerializeField] private string _message;

            public int id { get { return _id; } }
            public int number { get { return _number; } }
            public string title { get { return _title; } }
            public string message { get { return _message; } }
        }

        public List<Tutorial> tutorialList { get { return _tutorialList; } }

        /// <summary>
        /// Returns the first entry whose id matches, or null when none does, so callers must handle
        /// a missing id; number plays no part in the lookup.
        /// </summary>
        public Tutorial Get(int id) {
            return tutorialList.Find(a => a.id == id);
        }
    }
}
