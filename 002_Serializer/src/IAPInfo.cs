/*
 * Holds one purchasable item's definition as an editor-authored asset and exposes each serialized
 * field through a read-only property, so nothing in the class changes the values at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "IAPInfo", menuName = "SportsObjects/IAPInfo")]
public class IAPInfo : ScriptableObject
{
    #region Serialized private Fields

    /// <summary>
    /// The id starts at -1, and the SKU and both store ids start at "-", for assets whose fields
    /// are never filled in.
    /// </summary>
    [SerializeField]
	private int _id = -1;
	
	[SerializeField]
	private string _sku = "-";
	
	[SerializeField]
	private string _androidStoreId = "-";
	
	[SerializeField]
	private string _iOSStoreId = "-";

	[SerializeField]
	private string _localizationKey;

    [SerializeField]
    private SKUEnum _skuEnum;

    [SerializeField]
    private bool _nonConsumable;

	/// <summary>
	/// Only zero or a negative value means no time limit; the class just stores it, so code reading
	/// MinutesTheOfferLasts has to apply that rule.
	/// </summary>
	[SerializeField]
	[Header("0 or less means unlimited")]
	private int minutesTheOfferLasts;

	[SerializeField]
	private List<CarID> requiredCharacters;
	
	[SerializeField]
    private IAPContent[] _contentPackage;

    #endregion
	
    #region Properties

    public string LocalizationKey { get { return _localizationKey; } }
    public int Id { get { return _id; } }
    public SKUEnum SkuEnum { get { return _skuEnum; } }
    public string SKU { get { return _sku; } }
    public string AndroidStoreId { get { return _androidStoreId; } }
    public string iOSStoreId { get { return _iOSStoreId; } }

    public bool NonConsumable { get { return _nonConsumable; } }

	public int MinutesTheOfferLasts { get { return minutesTheOfferLasts; } }
    
	public List<CarID> RequiredCharacters {  get { return requiredCharacters; } }

    public IAPContent[] ContentPackage { get { return _contentPackage; } }

    #endregion
}
