/*
 * An asset linking a SpecialOffers value to the GameObject that displays the offer and to the
 * IAPInfo of the purchase, all exposed read-only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpecialOffer", menuName = "SportsObjects/SpecialOffer")]
public class SpecialOffer : ScriptableObject
{
    #region Serialized private Fields

    [SerializeField]
    private SpecialOffers offer;

    [SerializeField]
    private GameObject offerObject;

    [SerializeField]
    private IAPInfo info;

    #endregion

    #region Properties

    public SpecialOffers Offer { get { return offer; } }
    public GameObject OfferObject { get { return offerObject; } }
    public IAPInfo Info { get { return info; } }

    #endregion
}
