/*
 * Defines two plain data structs: a serializable shake layer with a frequency pair and three
 * amplitudes, which the inspector limits to 0 through 100, and four corner points used as raycast
 * origins.
 */
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public struct ConstantShakeLayer
    {
        [MinMaxSlider(0.001f, 10f)]
        public Vector2 Frequency;
        [Range(0, 100)]
        public float AmplitudeHorizontal;
        [Range(0, 100)]
        public float AmplitudeVertical;
        [Range(0, 100)]
        public float AmplitudeDepth;
    }

    public struct RaycastOrigins
    {
        public Vector3 TopRight;
        public Vector3 TopLeft;
        public Vector3 BottomRight;
        public Vector3 BottomLeft;
    }
}
