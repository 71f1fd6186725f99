/// <summary>
/// Builds the Skill a P2P puppet plays for a skill code: the same script class the owner's device
/// builds for it, from the skill table's script_name column. The caller runs Init on it.
/// </summary>
public static class P2PPuppetSkillMaker
{
    public static Skill MakeSkillByScript(int skillCode)
    {
        return SkillMaker.MakeSkillByScript(skillCode);
    }
}
