namespace HeroesHamburger.TableEnum
{
    /// <summary>
    /// Data tables outside Constants.CodeTableCategory, by their table number.
    /// </summary>
    public enum TableNameType
    {
        /// <summary>
        /// The equipment sets a new character of each class starts with.
        /// </summary>
        StartEquipSet = 15,
    }
}
