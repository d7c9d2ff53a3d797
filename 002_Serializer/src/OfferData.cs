/*
 * Asset that configures offer rotation. Its Id is the key under which GameManager keeps both the
 * current offer id and that offer's start time. ListOfOffers sets the rotation order, which wraps
 * to the first offer after the last.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "OfferData", menuName = "Data/OfferData")]
public class OfferData : ScriptableObject 
{
    [SerializeField] 
    private string _id;
    /// <summary>
    /// OfferManager compares this against whole seconds: (int)Time.time minus the saved start time.
    /// </summary>
    [SerializeField] 
    private float _secondsBetweenRotations;
    [SerializeField]
    [Tooltip("If not checked, offer will rotate immediately after time runs out")]
    private bool _checkTimeOnlyOnLoad;
    [SerializeField] 
    private List<OfferBase> _listOfOffers;
	
    public string Id 
    {
        get { return _id; }
    }
    
    public float SecondsBetweenRotations
    {
        get { return _secondsBetweenRotations; }
    }

    public bool CheckTimeOnlyOnLoad {
	    get { return _checkTimeOnlyOnLoad; }
    }

    public List<OfferBase> ListOfOffers
    {
        get { return _listOfOffers; }
    }
	

}
