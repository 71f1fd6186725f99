/// <summary>
/// Names for a character's level slots (CharacterInfo._Levels, in LevelType's order): Heroic is
/// the hero's own level.
/// </summary>
public class ObjectInfo
{
    public enum InfoLevel
    {
        Heroic = LevelType.Normal,
    }
}
