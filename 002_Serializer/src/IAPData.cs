/*
 * A data asset made from the GameData/IAPData menu. It stores an id and the costs of helmet, body
 * and tyre skins, and exposes them only through read-only properties.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName= "IAPData", menuName = "GameData/IAPData")]
public class IAPData : ScriptableObject
{
    [SerializeField]
    private string _id;
    public string Id { get { return this._id; } }

    [SerializeField]
    private int _helmetSkinCost;
    public int HelmetSkinCost { get { return this._helmetSkinCost; } }

    [SerializeField]
    private int _bodySkinCost;
    public int BodySkinCost { get { return this._bodySkinCost; } }

    [SerializeField]
    private int _tyreSkinCost;
    public int TyreSkinCost { get { return this._tyreSkinCost; } }
}
