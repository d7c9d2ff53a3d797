using UnityEngine;

/// <summary>
/// Defines a RecorderConfigByReplayQuality object
/// </summary>
[CreateAssetMenu(
    fileName = "RecorderConfigByReplayQualityAsset",
    menuName = "Data/Replays/Recorder Configs by Replay Quality asset"
)]
public class RecorderConfigByReplayQuality : ScriptableObject
{
    /// <summary>
    /// Gets a copy of the list of recorder configs associated with replay quality values
    /// </summary>
    public RecorderConfigByReplayQualityEntry[] RecorderConfigs
    {
        // Returns a shallow copy so callers cannot reorder or replace the stored entries; each
        // entry is a struct but RecorderConfig is a shared reference.
        get
        {
            // Throws if the serialized array is null.
            RecorderConfigByReplayQualityEntry[] clonedArray = 
                new RecorderConfigByReplayQualityEntry[_recorderConfigs.Length];
            _recorderConfigs.CopyTo(clonedArray, 0);
            return clonedArray;
        }
    }

    [SerializeField] private RecorderConfigByReplayQualityEntry[] _recorderConfigs;
}

/// <summary>
/// Serializable structure associating a RecorderConfig object to a replay quality  value
/// </summary>
[System.Serializable]
public struct RecorderConfigByReplayQualityEntry
{
    /// <summary>
    /// Gets the recorder config object
    /// </summary>
    public RecorderConfig RecorderConfig
    {
        get { return _recorderConfig; }
    }

    /// <summary>
    /// Gets the replay quality value
    /// </summary>
    public ReplayQuality ReplayQuality
    {
        get { return _replayQuality; }
    }

    [SerializeField] private RecorderConfig _recorderConfig;
    [SerializeField] private ReplayQuality _replayQuality;
}
