/// <summary>
/// What a daily challenge asks of the player before it is offered: a car they own, or a skill
/// level no higher than they can handle.
/// </summary>
public enum RequirementType
{
    Character,
    Skill
}
