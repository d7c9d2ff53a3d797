using UnityEngine;

/// <summary>
/// Cars start at 1; default(CarID), which is 0, is invalid and matches no car. The numbers are
/// explicit, so renumbering changes what stored values mean.
/// </summary>
public enum CarID
{
    invalid = 0,
    motocross2 = 1,
    sportscar = 2,
    monster = 3,
    offroad_sheriff = 4,
    formula = 5,
    tank = 6,
    quadknight = 7,
    hockeyguy = 8,
    rhino = 9,
    soccerplayer = 10,
    tiger = 11,
    basketballplayer = 12,
    dragster = 13,
    fox = 14
}
