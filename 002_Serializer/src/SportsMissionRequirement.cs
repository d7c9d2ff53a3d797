using System;

/// <summary>
/// One condition a daily challenge is offered on; param is read by type (a car id, a skill level).
/// </summary>
[Serializable]
public class SportsMissionRequirement
{
    public RequirementType type;
    public string param;

    public SportsMissionRequirement(RequirementType type, string param)
    {
        this.type = type;
        this.param = param;
    }
}
