/// <summary>
/// Keeps the passers-by of the square and the character select; the scenes release it when they
/// leave, so the next scene starts with none.
/// </summary>
public class PasserManager : SingletonBase<PasserManager>
{
}
