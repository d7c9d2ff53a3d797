/*
 * Names device models in a serializable enum, with none as the zero default.
 */
using System;
using UnityEngine;

namespace CalbeDex
{
    [Serializable]
    public enum Devices
    {
        none,
        ios_IPhone10,
        android_S8,
    }

    
}
