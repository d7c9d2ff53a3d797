/*
 * Marks the transform that CoinsPurchasedDialog plays its in-animation on. It has no behavior.
 */
using UnityEngine;

public class DialogElement : MonoBehaviour
{
	void Start ()
	{	
	}
	
	void Update ()
	{
	}
}
