/// <summary>
/// The two groups of skills, as indices of a per-group array.
/// </summary>
public enum SkillGroupType
{
    Active = 0,
    Passive = 1,
}
