/*
 * Plain data holder: a count alongside arrays of positions and menu items.
 */
using UnityEngine;

public class DroneLayout
{
    public int positionAmount;
    public Vector2[] positions;
    public DroneMenuItem[] items;
}
