/// <summary>
/// Contract for a car skill: each method except IsEnhancer receives a SkillStateData to act on,
/// check, price or charge.
/// </summary>
public interface ICarSkill
{
    void DoSkill(SkillStateData state);
    bool CanUseSkill(SkillStateData state);
    float ChargeCost(SkillStateData state);
	float MaxCharge(SkillStateData state);
    void UpdateCharge(SkillStateData state);
    void OnObjectInteraction(SkillStateData state, UnityEngine.Rigidbody2D objectToInteractWith);
    void OnUpdate(SkillStateData state);
    bool IsEnhancer();
}
