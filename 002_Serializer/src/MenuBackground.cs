/*
 * Empty MonoBehaviour with no members or behaviour of its own.
 */
using UnityEngine;

public class MenuBackground : MonoBehaviour
{
}
