/*
 * Shows today's local day of month, zero-padded, once at start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
 
public class DateLabel : MonoBehaviour {
  
    void Start () 
    {
        var label = GetComponent<Text>();

        label.text = DateTime.Now.ToString("dd");
    }
}
