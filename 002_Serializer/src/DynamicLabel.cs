/*
 * An empty serializable class with no members.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DynamicLabel
{
}
