namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Skill commands (group 6, the character address).
    /// </summary>
    public enum Skill
    {
        InformSkills = 60001,
        LearnSkill = 60002,
        LevelUpSkill = 60003,
        EvolveSkill = 60004,
        EquipSkill = 60005,
    }
}
