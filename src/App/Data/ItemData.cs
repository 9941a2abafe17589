/*
 * Holds the item catalogue as a Unity asset split into three serialized lists for cans, fish and
 * general items, with each entry the same Item record. Nothing here looks entries up, so callers
 * read the lists directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Data {
    public class ItemData : ScriptableObject {
        [SerializeField] private List<Item> _canList = null;
        [SerializeField] private List<Item> _fishList = null;
        [SerializeField] private List<Item> _itemList = null;

        /// <summary>
        /// Kind tells which catalogue an item belongs with, while Type names its effect; both start
        /// with None, which is the value a serialized enum field holds when never set.
        /// </summary>
        public enum Kind {
            None, Can, Fish, Item
        }

        public enum Type {
            None, CallEnemy, FishBoost, ExpBoost, CaptureBot, EnemySummon, EnemySummonGroup, CatSummon
        }

        [System.Serializable]
        public class Item {
            [SerializeField] private int _id;
            [SerializeField] private string _name;
            [SerializeField] private string _message;
            [SerializeField] private int _cost;
            [SerializeField] private int _num;
            [SerializeField] private string _spriteName;

            [SerializeField] private Kind _kind;
            [SerializeField] private Type _type;

            /// <summary>
            /// Every field has only a getter, so values change only by editing the asset.
            /// </summary>
            public int id { get { return _id; } }
            public string name { get { return _name; } }
            public string message { get { return _message; } }
            public int cost { get { return _cost; } }
            public int num { get { return _num; } }
            public string spriteName { get { return _spriteName; } }
            public Kind kind { get { return _kind; } }
            public Type type { get { return _type; } }
        }

        public List<Item> canList { get { return _canList; } }
        public List<Item> fishList { get { return _fishList; } }
        public List<Item> itemList { get { return _itemList; } }
    }
}
