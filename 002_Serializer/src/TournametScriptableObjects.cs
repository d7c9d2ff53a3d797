/*
 * Defines tournament prize data as assets. A season asset lists prize tiers. Each tier names the
 * points it requires, an icon and its prizes. Each prize asset holds an ID, a refundable flag and
 * a package of IAPContent items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SeasonTournamentPrizes", menuName = "Tournament/SeasonTournamentPrizes")]
public class SeasonTournamentPrizes : ScriptableObject
{
    [SerializeField]
    private string _id;

    [SerializeField]
    private int _maxmimumPrizePoints;

    /// <summary>
    /// ArrayTitle is given the name of each tier's _requiredPoints field.
    /// </summary>
    [SerializeField]
    [ArrayTitle("_requiredPoints")]
    private List<TournamentPrizeTier> _tiers;

    public string Id => _id;

    public int MaxmimumPrizePoints => _maxmimumPrizePoints;

    /// <summary>
    /// The getter returns the stored list itself, so changes made through it alter the asset's own
    /// list.
    /// </summary>
    public List<TournamentPrizeTier> Tiers => _tiers;
}

[Serializable]
public class TournamentPrizeTier
{
    [SerializeField]
    private int _requiredPoints;

    [SerializeField]
    private PrizeIcon _icon;

    [SerializeField]
    private string _customIconName;

    [SerializeField]
    private List<TournamentPrize> _prizes;

    public int RequiredPoints => _requiredPoints;

    public PrizeIcon Icon => _icon;

    public string CustomIconName => _customIconName;

    public List<TournamentPrize> Prizes => _prizes;
}

[CreateAssetMenu(fileName = "TournamentPrize", menuName = "Tournament/TournamentPrize")]
[Serializable]
public class TournamentPrize : ScriptableObject
{
    [SerializeField]
    private string _id;

    [SerializeField]
    private bool _refundable;

    [SerializeField]
    private List<IAPContent> _contentPackage;

    public string Id => _id;

    public bool Refundable => _refundable;

    public List<IAPContent> ContentPackage => _contentPackage;
}
