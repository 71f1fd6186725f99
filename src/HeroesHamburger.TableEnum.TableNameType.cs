namespace HeroesHamburger.TableEnum
{
    /// <summary>
    /// Data tables outside Constants.CodeTableCategory, by their table number.
    /// </summary>
    public enum TableNameType
    {
        /// <summary>
        /// The equipment sets a new character of each class starts with, one row per class code
        /// (the lineup takes a row's code as the new hero's class code).
        /// </summary>
        StartEquipSet = 30,
    }
}
