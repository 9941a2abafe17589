/*
 * Lists in-app store products as a Unity asset, each with an id and separate product ids for iOS
 * and Android, and flattens them into per-platform string arrays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Data {
    public class StoreData : ScriptableObject {
        [SerializeField] private string _androidPublicKey = null;
        [SerializeField] private List<Item> _itemList = null;

        [System.Serializable]
        public class Item {
            [SerializeField] private int _id;
            [SerializeField] private string _iosProductId = null;
            [SerializeField] private string _androidProductId = null;

            public int id { get { return _id; } }
            public string iosProductId { get { return _iosProductId; } }
            public string androidProductId { get { return _androidProductId; } }
        }

        public string androidPublicKey { get { return _androidPublicKey; } }
        public List<Item> itemList { get { return _itemList; } }

        /// <summary>
        /// Builds a new array on each read in itemList order, so index i always matches
        /// itemList[i]; with two items, the result is their two iOS ids in that same order, each
        /// copied as it stands.
        /// </summary>
        public string[] iosProductIds {
            get {
                var ids = new string[itemList.Count];
                for (var i = 0; i < itemList.Count; i++) {
                    ids[i] = itemList[i].iosProductId;
                }
                return ids; 
            }
        }

        public string[] androidProductIds {
            get {
                var ids = new string[itemList.Count];
                for (var i = 0; i < itemList.Count; i++) {
                    ids[i] = itemList[i].androidProductId;
                }
                return ids;
            }
        }
    }
}
