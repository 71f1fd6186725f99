namespace UIConstants
{
    /// <summary>
    /// Asset bundle keys of the UI prefabs that are loaded by key rather than by path.
    /// </summary>
    public enum UIContainerKey
    {
        UISkillBar = 355719,
        UINumberImageFont = 355720
    }
}
