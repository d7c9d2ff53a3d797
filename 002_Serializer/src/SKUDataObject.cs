/*
 * A serializable record that pairs a SKU string with an amount; the constructor sets both, with
 * the amount defaulting to 1.
 */
using UnityEngine;
using Utils;

[System.Serializable]
public class SKUDataObject{

    #region Properties

    string _SKU;
    public string SKU { get { return _SKU; } set { _SKU = value; } }

    int _Amount = -1;
    public int Amount { get { return _Amount; } set { _Amount = value; } }

    #endregion

    #region Construction

    public SKUDataObject(string sku, int amount = 1)
    {
        _SKU = sku;
        _Amount = amount;
    }

    #endregion
}
