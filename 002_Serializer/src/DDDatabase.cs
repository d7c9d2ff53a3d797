/*
 * Holds serialized data assets for tournaments, ads, offers and AI leaderboard opponents, each in
 * a release and a debug variant. Each read-only property hands out one of its pair, chosen by
 * Debug.isDebugBuild, so callers never pick a variant themselves. The class is a singleton and
 * implements ILorvaRelObserver. Its Init coroutine finishes at once, and its event handler ignores
 * events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DDDatabase : SingletonBase<DDDatabase>, ILorvaRelObserver
{
    /// <summary>
    /// Each release field has a debug twin, both assigned in the Inspector; a field left unassigned
    /// stays null and its property returns that null.
    /// </summary>
    [SerializeField]
    private TournamentData _tournamentData = null;

    [SerializeField]
    private TournamentData _tournamentDataDebug = null;

    [SerializeField]
    private AdData _adData = null;

    [SerializeField]
    private AdData _adDataDebug = null;

    [SerializeField]
    private OfferData _offerData = null;

    [SerializeField]
    private OfferData _offerDataDebug = null;

    [SerializeField]
    private TournamentLeaderboardAIOpponents _aiLeaderboardData = null;

    [SerializeField]
    private TournamentLeaderboardAIOpponents _aiLeaderboardDataDebug = null;

    #region Properties      

    public TournamentData TournamentData 
    { 
        get  
        { 
            // Debug.isDebugBuild is true in the editor and in development builds, so those get the
            // debug asset and release players get _tournamentData.
            if (Debug.isDebugBuild)
            {
                return _tournamentDataDebug;
            }
            else
            {
                return _tournamentData; 
            }
        }
    }

    public AdData AdData
    {
        get
        {
            if (Debug.isDebugBuild)
            {
                return _adDataDebug;
            }
            else
            {
                return _adData;
            }
        }
    }

    public OfferData OfferData
    {
        get
        {
            if (Debug.isDebugBuild)
            {
                return _offerDataDebug;
            }
            else
            {
                return _offerData;
            }
        }
    }

    public TournamentLeaderboardAIOpponents AILeaderboardData
    {
        get
        {
            if (Debug.isDebugBuild)
            {
                return _aiLeaderboardDataDebug;
            }
            else
            {
                return _aiLeaderboardData;
            }
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The coroutine ends on its first step, so a caller yielding on it continues without any
    /// loading done here.
    /// </summary>
    public IEnumerator Init()
    {
        yield break;
    }

    public void EventHappened(LorvaRel se)
    {
    }
    #endregion Methods

    #region ILorvaRelObserver Implementation
    // ====================
    //
    // used to identify the observer, mainly for debug purpose
    // ====================
    public string ObserverId()
    {
        // Constant identifier, the same for every instance.
        return "DDDatabase";
    }
    #endregion ILorvaRelObserver Implementation
}
