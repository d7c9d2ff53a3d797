using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Measures average frame rate over a few seconds and marks the device as low-powered when it falls
/// below 30 fps.
/// </summary>
public class QualitySettingsManager : SingletonBase<QualitySettingsManager>
{
    public float measureInterval;
    public float testTime = 5f;
    public int fpsThreshold = 60;
    public int thresholdDelta = 5;
    public bool called;

    private bool _testIsRunning;
    private float _testTime;
    private int downGradingZero;

    private bool isLowPowered;

    protected override void OnAwake()
    {
        // A zero interval would record a sample every frame, so a non-positive value falls back to
        // half a second.
        if (measureInterval <= 0)
            measureInterval = 0.5f;
    }

    public void DetermineDevicePower()
    {
        StartCoroutine(DetermineDevicePowerAfterTest());
    }

    private IEnumerator DetermineDevicePowerAfterTest()
    {
        RunFrameRateTest();

        // The result is only read once the frame rate test has finished.
        while (_testIsRunning)
            yield return null;

        // The setting is only written while the player's game phase is 1 or lower.
        if (isLowPowered && GameManager.instance.PlayerData.gamePhase <= 1)
        {
            PlayerPrefs.SetInt("EveryplayEnabled", 0);
        }
    }

    /// <summary>
    /// Starts the frame rate test, if not already running...
    /// </summary>
    public void RunFrameRateTest()
    {
        // Only one test may run at a time, because both runs would share _testTime and the result
        // flag.
        if (!_testIsRunning)
            StartCoroutine(TestFrameRate());
        else
            Debug.LogError("ERROR! Framerate test already running!");
    }

    /// <summary>
    /// Tests the frame rate by obtaining the average frame rate over a period of time.
    /// </summary>
    /// <returns>The frame rate.</returns>
    private IEnumerator TestFrameRate()
    {
        // Sort of double-entry locking...this Coroutine should only run once when needed...
        _testIsRunning = true;

        Debug.Log("Testing Frames...");
        int frames = 0;
        float accumulatedTime = 0.0f;
        float previousMeasureTime = Time.realtimeSinceStartup;
        List<int> fpsRecords = new List<int>();

        // The public duration is copied so that a running test counts down its own value.
        _testTime = testTime;

        while (_testTime > 0)
        {
            // Increase 1 frame...
            frames++;

            // Accumulate how much time has passed...
            accumulatedTime += (Time.realtimeSinceStartup - previousMeasureTime);
            previousMeasureTime = Time.realtimeSinceStartup;

            // One sample is taken per interval. For example, 28 frames in 0.5 s gives (int)(28 /
            // 0.5) = 56 fps.
            if (accumulatedTime >= measureInterval)
            {
                // Calculate how many frames this device is pulling off...
                int fps = (int)((float)frames / accumulatedTime);

                // Record this FPS...
                fpsRecords.Add(fps);

                // Reset the accumumalted time and frame count...
                accumulatedTime = 0.0f;
                frames = 0;
            }

            // The countdown uses scaled deltaTime, while the samples use real time since startup.
            _testTime -= Time.deltaTime;
            // Yielding at end of frame makes each loop pass count exactly one rendered frame.
            yield return new WaitForEndOfFrame();
        }

        // The flag is cleared before the result is computed, so a new test may start from here on.
        _testIsRunning = false;
        float fpsAVG = 0;
        foreach (int i in fpsRecords)
        {
            fpsAVG += i;
        }
        fpsAVG /= fpsRecords.Count;
        // The cutoff is a fixed 30 fps. fpsThreshold and thresholdDelta are not used in this
        // decision.
        if (fpsAVG < 30)
        {
            isLowPowered = true;
        }
        else
        {
            isLowPowered = false;
        }
        Debug.Log("IsLowPowerDevice: " + isLowPowered);
    }

    /// <summary>
    /// Downgrades the quality level of the device.
    /// </summary>
    void DowngradeQuality()
    {
        Debug.Log("Downgrading Quality...");
        QualitySettings.DecreaseLevel();
        Debug.Log(QualitySettings.GetQualityLevel().ToString());
    }

    /// <summary>
    /// Upgrades the quality level of the device.
    /// </summary>
    void UpgradeQuality()
    {
        Debug.Log("Upgrading Quality...");
        QualitySettings.IncreaseLevel();
        Debug.Log(QualitySettings.GetQualityLevel().ToString());
    }

    public int GetQualityLevel()
    {
        // Returns 0 for low-powered devices and 1 otherwise, based on the most recent completed
        // test.
        if (isLowPowered)
        {
            return 0;
        }
        return 1;
    }
}
