/// <summary>
/// An action kept as an object, run later by the control that holds it (a button press, the end
/// of a timer).
/// </summary>
public abstract class CommandPattern
{
    public abstract void execute();
}
