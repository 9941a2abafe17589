/*
 * Describes readable notes as a Unity asset, where each note pairs a texture of its text, with a
 * width and height stored beside it, and two titles chosen by whether it has been read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Data {
    public class NoteData : ScriptableObject {
        /// <summary>
        /// A single title shared by all notes, kept apart from each note's read and unread titles.
        /// </summary>
        [SerializeField] private string _notOpenTitle;
        [SerializeField] private List<Note> _noteList = null;

        [System.Serializable]
        public class Note {
            [SerializeField] private int _id;
            [SerializeField] private Texture _text;
            [SerializeField] private int _textWidth;
            [SerializeField] private int _textHeight;
            [SerializeField] private string _notReadTitle;
            [SerializeField] private string _alreadyReadTitle;

            public int id { get { return _id; } }
            public Texture text { get { return _text; } }
            public int textWidth { get { return _textWidth; } }
            public int textHeight { get { return _textHeight; } }
            public string notReadTitle { get { return _notReadTitle; } }
            public string alreadyReadTitle { get { return _alreadyReadTitle; } }
        }

        public string notOpenTitle { get { return _notOpenTitle; } }
        /// <summary>
        /// No lookup is provided, so callers search noteList themselves, for example by id.
        /// </summary>
        public List<Note> noteList { get { return _noteList; } } 
    }
}
