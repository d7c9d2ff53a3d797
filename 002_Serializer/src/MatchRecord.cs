using System;
using UnityEngine;

/// <summary>
/// Serializable class to store all the details of a particular match
/// </summary>
[Serializable]
public class MatchRecord
{
    /// <summary>
    /// -1 marks no winner set. Goals also start at -1, so an unfilled record can be told apart from
    /// a 0-0 result.
    /// </summary>
    private int _winningPlayer = -1;

    private string _nameP1 = "";
    private int _goalsP1 = -1;

    private string _nameP2 = "";
    private int _goalsP2 = -1;

    private float _matchTime;

    /// <summary>
    /// Player index of the winner (-1 or other value shown a draw, undefined, anything but p1,p2 or p3,p4)
    /// </summary>
    public int WinningPlayer
    {
        get { return _winningPlayer; }
        set { _winningPlayer = value; }
    }

    public string NameP1
    {
        get { return _nameP1; }
        set { _nameP1 = value; }
    }

    public int GoalsP1
    {
        get { return _goalsP1; }
        set { _goalsP1 = value; }
    }

    public string NameP2
    {
        get { return _nameP2; }
        set { _nameP2 = value; }
    }

    public int GoalsP2
    {
        get { return _goalsP2; }
        set { _goalsP2 = value; }
    }

    public float MatchTime
    {
        get { return _matchTime; }
        set { _matchTime = value; }
    }

    public MatchRecord()
    {
    }

    /// <summary>
    /// Arguments come as both names and then both goals, not grouped per player. Check the order at
    /// call sites.
    /// </summary>
    public MatchRecord(int winningPlayer, string nameP1, string nameP2, int goalsP1, int goalsP2, float matchTime)
    {
        _winningPlayer = winningPlayer;
        _nameP1 = nameP1;
        _nameP2 = nameP2;
        _goalsP1 = goalsP1;
        _goalsP2 = goalsP2;
        _matchTime = matchTime;

    }
}
