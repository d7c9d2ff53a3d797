/*
 * Pairs the material for a player's active state with one for the inactive state; both are
 * serialized private fields, readable only through getters.
 */
using UnityEngine;


[System.Serializable]
public struct TournamentPlayerColors
{
    [SerializeField]
    private Material _playerActiveColor;
    public Material PlayerActiveColor
    {
        get { return _playerActiveColor; }
    }

    [SerializeField]
    private Material _playerInactiveColor;
    public Material PlayerInactiveColor
    {
        get { return _playerInactiveColor; }
    }

    /// <summary>
    /// Consructor for tournamentplayer colors
    /// </summary>
    public TournamentPlayerColors(Material activeColor, Material inactiveColor)
    {
        _playerActiveColor = activeColor;
        _playerInactiveColor = inactiveColor;
    }
}
