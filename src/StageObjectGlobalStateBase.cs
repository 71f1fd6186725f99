/// <summary>
/// The global state of a stage object, run every frame beside its current state.
/// </summary>
public abstract class StageObjectGlobalStateBase : State<object>
{
    protected StageObjectBase _owner;

    public StageObjectGlobalStateBase(StageObjectBase owner)
    {
        _owner = owner;
    }
}
