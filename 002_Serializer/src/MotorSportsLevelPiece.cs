/*
 * Holds public true/false flags, one for a background level and one for each of a set of numbered
 * levels, set per object in the Unity inspector.
 */
using UnityEngine;

public class MotorSportsLevelPiece : MonoBehaviour
{
    public bool backgroundLevel = true;
    public bool Level132 = true;
    public bool Level133 = true;
    public bool Level134 = true;
    /// <summary>
    /// Fields without an initializer, from here to the end, start false; only the four above start
    /// true.
    /// </summary>
    public bool Level135;
    public bool Level136;
    public bool Level137;
    public bool Level138;
    public bool Level139;
    public bool Level140;
    public bool Level309;
    public bool Level310;
    public bool Level312;
    public bool Level313;
    public bool Level314;
    public bool Level315;
    public bool Level316;
    public bool Level317;
    public bool Level318;
    public bool Level319;
    public bool Level320;
    public bool Level324;
}
