/*
 * Asset type that inherits all of its skill behavior from CarSkillBase unchanged.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnhancementSkill", menuName = "Skills/EnhancementSkill")]
[System.Serializable]
public class EnhancementSkill : CarSkillBase
{
}
