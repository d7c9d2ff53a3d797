/*
 * Asset that groups, for one IAP pack ID, its IAPInfo, one IAPSlot prefab per size (small, wide,
 * tall, large, dynamic) and another pack asset of the same type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IAPPackPrefabsAssets.asset", menuName = "Data/Iap Pack Prefabs Asset")]
public class IAPShopPackPrefabsScriptable : ScriptableObject
{
    [SerializeField] IAPPackID _iapPackID;
    [SerializeField] IAPInfo _info;
    [SerializeField] IAPSlot _small;
    [SerializeField] IAPSlot _wide;
    [SerializeField] IAPSlot _tall;
    [SerializeField] IAPSlot _large;
    [SerializeField] IAPSlot _dynamic;
    /// <summary>
    /// Another asset of this same type, exposed through BackupBack.
    /// </summary>
    [SerializeField] IAPShopPackPrefabsScriptable _backupPack;

    public IAPInfo Info => _info;
    public IAPPackID IAPPackID => _iapPackID;
    public IAPSlot Small => _small;

    public IAPSlot Wide => _wide;

    public IAPSlot Tall => _tall;

    public IAPSlot Large => _large;

    public IAPSlot Dynamic => _dynamic;

    public IAPShopPackPrefabsScriptable BackupBack => _backupPack;
}
