/*
 * Holds player progression tables as a Unity asset: experience needed per level, maximum health
 * per level, and one interval value for adding health.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Data {
    public class PlayerData : ScriptableObject {
        /// <summary>
        /// Each row stores its own level, and nothing here sorts the rows or checks for gaps or
        /// duplicate levels.
        /// </summary>
        [SerializeField] private List<ExpTable> _expTable = null;
        [SerializeField] private List<Health> _healthTable = null;
        [SerializeField] private int _addHealthInterval;

        [System.Serializable]
        public class ExpTable {
            [SerializeField] private int _level;
            [SerializeField] private int _nextExp;
            
            public int level { get { return _level; } }
            public int nextExp { get { return _nextExp; } }
        }

        [System.Serializable]
        public class Health {
            [SerializeField] private int _level;
            [SerializeField] private int _max;

            public int level { get { return _level; } }
            public int max { get { return _max; } }
        }

        public List<ExpTable> expTable { get { return _expTable; } }
        public List<Health> healthTable { get { return _healthTable; } }
        /// <summary>
        /// A raw integer from the asset with no unit given here.
        /// </summary>
        public int addHealthInterval { get { return _addHealthInterval; } }
    }
}
