/*
 * Configures notification content as a Unity asset, with one group for enemy notifications and one
 * for cat notifications. The enemy group carries an alert action plus a list of entries, each with
 * its own id, time fields, texts, sound name and enemy id. The cat group has a single set of texts
 * and a sound. All values are read-only to code and change only by editing the asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Data {
    public class NotificationData : ScriptableObject {
        [SerializeField] private Enemy _enemy = null;
        [SerializeField] private Cat _cat = null;

        [System.Serializable]
        public class Enemy {
            [SerializeField] private string _alertAction = null;
            [SerializeField] private List<Content> _content = null;

            [System.Serializable]
            public class Content {
                [SerializeField] private int _id;
                /// <summary>
                /// Year through second are stored as separate integers with no validation here, so
                /// a combined moment is only as valid as the values entered.
                /// </summary>
                [SerializeField] private int _year;
                [SerializeField] private int _month;
                [SerializeField] private int _day;
                [SerializeField] private int _hour;
                [SerializeField] private int _minute;
                [SerializeField] private int _second;
                [SerializeField] private string _alertText = null;
                [SerializeField] private string _tickerText = null;
                [SerializeField] private string _contentTitle = null;
                /// <summary>
                /// The sound is named by string rather than referenced as a clip, unlike the
                /// AudioManager groups.
                /// </summary>
                [SerializeField] private string _soundName = null;
                /// <summary>
                /// Defaults to -1, so an entry whose enemy was never set is distinguishable from
                /// enemy id 0.
                /// </summary>
                [SerializeField] private int _enemyId = -1;

                public int id { get { return _id; } }
                public int year { get { return _year; } }
                public int month { get { return _month; } }
                public int day { get { return _day; } }
                public int hour { get { return _hour; } }
                public int minute { get { return _minute; } }
                public int second { get { return _second; } }
                public string alertText { get { return _alertText; } }
                public string tickerText { get { return _tickerText; } }
                public string contentTitle { get { return _contentTitle; } }
                public string soundName { get { return _soundName; } }
                public int enemyId { get { return _enemyId; } }
            }

            public string alertAction { get { return _alertAction; } }
            public List<Content> content { get { return _content; } }
        }

        [System.Serializable]
        public class Cat {
            [SerializeField] private string _alertText = null;
            [SerializeField] private string _tickerText = null;
            [SerializeField] private string _soundName = null;

            public string alertText { get { return _alertText; } }
            public string tickerText { get { return _tickerText; } }
            public string soundName { get { return _soundName; } }
        }

        public Enemy enemy { get { return _enemy; } }
        public Cat cat { get { return _cat; } }
    }
}
