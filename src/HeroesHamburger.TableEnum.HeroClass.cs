namespace HeroesHamburger.TableEnum
{
    /// <summary>
    /// Hero class codes under the class table's names.
    /// </summary>
    public enum HeroClass
    {
        Archer0 = (int)Constants.HeroClassCode.Archer,
    }
}
