using UnityEngine;

/// <summary>Holds the skill instances the battle shares instead of spawning one per cast.</summary>
public class SkillResourcesHolder : MonoBehaviour
{
    public static SkillResourcesHolder ins;

    public Skill_CancelCasting skillCancelCasting;

    private void Awake()
    {
        ins = this;
    }

    /// <summary>The shared instance of _skill, or null when it has none.</summary>
    public Skill Get(ESkill _skill)
    {
        return _skill == ESkill.CANCEL_CASTING ? skillCancelCasting : null;
    }
}
