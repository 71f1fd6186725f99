/// <summary>
/// Base building state that stores the owning building for subclasses to use.
/// </summary>
public class BuildingState : State<object>
{
    protected BuildingBase _owner;

    public BuildingState(BuildingBase owner)
    {
        _owner = owner;
    }
}
