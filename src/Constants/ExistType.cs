namespace Constants
{
    /// <summary>
    /// How an actor exists on the stage, as marks on its exist type: the first two are
    /// ActorExistType's bits (a normal actor, a monster of this client), the others the bits after
    /// ObjectExistType's (shown as a model only; removed when the stage ends).
    /// </summary>
    public enum ExistType
    {
        Default = (int)ActorExistType.Normal,
        SelfMonster = (int)ActorExistType.Monster,
        Model = 4096,
        DestroyWhenStageEnd = 8192,
    }
}
