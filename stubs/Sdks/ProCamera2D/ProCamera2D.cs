// Stand-in for the ProCamera2D asset (a camera rig: plain, see README): the parts the tree lacks.
// The camera component keeps its targets and does not move the camera; the shake is only logged.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D s_Instance;

        // The component in the scene (the last one awoken, else the first found).
        public static ProCamera2D Instance
        {
            get { return s_Instance != null ? s_Instance : (s_Instance = FindObjectOfType<ProCamera2D>()); }
        }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        void Awake() { s_Instance = this; }

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);
        }
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        static ProCamera2DShake s_Instance;

        public static ProCamera2DShake Instance
        {
            get { return s_Instance != null ? s_Instance : (s_Instance = FindObjectOfType<ProCamera2DShake>()); }
        }

        void Awake() { s_Instance = this; }

        public void Shake(string presetName) { Debug.Log("ProCamera2DShake: " + presetName); }
    }

    public class MinMaxSliderAttribute : PropertyAttribute
    {
        public MinMaxSliderAttribute(float min, float max) { }
    }
}

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
    // The demo's object pool: a recycled member hands itself back as the next object to give out.
    public class Pool : MonoBehaviour
    {
        public GameObject nextThing;
    }
}
