/// <summary>
/// A state of a stage object (barrel, bookshelf, barrier) with its owner.
/// </summary>
public abstract class StageObjectStateBase : State<object>
{
    protected StageObjectBase _owner;

    public StageObjectStateBase(StageObjectBase owner)
    {
        _owner = owner;
    }

    protected void PlayObjectSound(int pathKey)
    {
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(pathKey);
    }
}
