/// <summary>
/// Practice enum for loading scene, level and car, per-player goals and target marker.
/// </summary>
public enum DDSportsPracticeEvents
{
    LoadScene,
    LoadLevel,
    LoadCar,
    GoalP1,
    GoalP2,
    DrawTargetMarker
}
