using UnityEngine;

/// <summary>
/// SkillStateData holds the runtime state for a car's skill.
/// </summary>
public class SkillStateData
{
    /// <summary>
    /// When false, the skill is switched off for this car.
    /// </summary>
    public bool enabled;
    public float charge;
    public bool enhanced;
    /// <summary>
    /// Owning car; the state belongs to only this car.
    /// </summary>
    public Car car;  // Reference to the owning car
}
