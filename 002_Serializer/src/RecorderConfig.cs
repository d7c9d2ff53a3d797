using UnityEngine;

/// <summary>
/// Serializable structure that defines basic recording options
/// </summary>
[System.Serializable]
public class RecorderConfig
{
    /// <summary>
    /// Gets the motion factor (0 to 1)
    /// </summary>
    /// <remarks>
    /// The default value is 0.7
    /// </remarks>
    public float MotionFactor
    {
        get { return _motionFactor; }
        private set { _motionFactor = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Gets the target (or minimum) playback frame rate
    /// </summary>
    public int TargetFrameRate
    {
        get { return _targetFrameRate; }
        private set { _targetFrameRate = value; }
    }

    /// <summary>
    /// Gets a value that defines and scales down the video sent to encoder
    /// </summary>
    public float VideoScale
    {
        get { return _videoScale; }
        private set { _videoScale = value; }
    }

    /// <summary>
    /// Parameterless constructor keeps the field defaults: 0.7 motion, 30 fps, scale 1.
    /// </summary>
    public RecorderConfig()
    {
    }

    public RecorderConfig(float motionFactor, int targetFrameRate, float videoScale)
    {
        // Goes through the setter, so values outside 0 to 1 are clamped, for example 1.4 becomes
        // 1.
        MotionFactor = motionFactor;
        // The frame rate and scale are stored as given, with no range check.
        TargetFrameRate = targetFrameRate;
        VideoScale = videoScale;
    }

    /// <summary>
    /// Values edited in the Inspector bypass the clamp in the setter.
    /// </summary>
    [SerializeField] private float _motionFactor = 0.7f;
    [SerializeField] private int _targetFrameRate = 30;
    [SerializeField] private float _videoScale = 1.0f;
}
