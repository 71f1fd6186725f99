/// <summary>
/// Made when a field stage starts and ends, so that it lives through the stage.
/// </summary>
public class PickChecker : SingletonBase<PickChecker>
{
    public void DoNothing()
    {
    }
}
