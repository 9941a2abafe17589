/*
 * Holds the ten serialized data assets, assigned through Unity serialization, and hands each out
 * through a read-only property. Nothing here loads or changes them.
 */
using UnityEngine;
using Core;

namespace App {
/// <summary>
/// CatManager keeps its own serialized areaData and catData rather than reading them from here.
/// </summary>
public class DataManager : ManagerBase<DataManager> {

    #region serialize

    [SerializeField]
    private Data.AreaData _areaData;

    [SerializeField]
    private Data.CatData _catData;

    [SerializeField]
    private Data.EnemyData _enemyData;

    [SerializeField]
    private Data.HintData _hintData;

    [SerializeField]
    private Data.ItemData _itemData;

    [SerializeField]
    private Data.PlayerData _playerData;

    [SerializeField]
    private Data.TextData _textData;

    [SerializeField]
    private Data.NotificationData _notificationData;
    
    [SerializeField]
    private Data.StoreData _storeData;
    
    [SerializeField]
    private Data.EtcData _etcData;
    
    #endregion

    #region public

    /// <summary>
    /// There are no setters, so these references change only through serialization.
    /// </summary>
    public Data.AreaData areaData {
        get { return _areaData; }
    }

    public Data.CatData catData {
        get { return _catData; }
    }

    public Data.EnemyData enemyData {
        get { return _enemyData; }
    }

    public Data.HintData hintData {
        get { return _hintData; }
    }

    public Data.ItemData itemData {
        get { return _itemData; }
    }

    public Data.PlayerData playerData {
        get { return _playerData; }
    }

    public Data.TextData textData {
        get { return _textData; }
    }

    public Data.NotificationData notificationData {
        get { return _notificationData; }
    }

    public Data.StoreData storeData {
        get { return _storeData; }
    }

    public Data.EtcData etcData {
        get { return _etcData; }
    }

    #endregion
}

}
