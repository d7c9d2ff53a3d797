/*
 * Declares no members beyond what SingletonBase supplies.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class SportsMissionManager : SingletonBase<SportsMissionManager>
{
}
