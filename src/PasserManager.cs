/// <summary>
/// The other players passing through the village; the character select scene drops them with the
/// rest of the character's data.
/// </summary>
public class PasserManager : SingletonBase<PasserManager>
{
}
