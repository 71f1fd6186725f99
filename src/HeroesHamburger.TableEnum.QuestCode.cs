namespace HeroesHamburger.TableEnum
{
    /// <summary>
    /// Quest codes the client names itself.
    /// </summary>
    public enum QuestCode
    {
        /// <summary>
        /// The first tutorial quest of a new character, played in the tutorial field.
        /// </summary>
        FirstQuest = 501111001,
    }
}
