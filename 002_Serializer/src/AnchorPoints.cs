/*
 * Serializable holder of minimum and maximum X and Y values plus an integer weight.
 */
using UnityEngine;


[System.Serializable]
public struct AnchorPoints
{
    public float _minX;
    public float _maxX;
    public float _minY;
    public float _maxY;

    public int _weight;
}
