namespace Constants
{
    /// <summary>
    /// How an actor exists on the stage, as marks on its exist type: the first two are
    /// ActorExistType's bits (a normal actor, a monster of this client), then shown as a model only
    /// (the bit after ActorExistType's), and removed when the stage ends (every monster: the
    /// Monster bit).
    /// </summary>
    public enum ExistType
    {
        Default = (int)ActorExistType.Normal,
        SelfMonster = (int)ActorExistType.Monster,
        Model = 4096,
        DestroyWhenStageEnd = (int)ActorExistType.Monster,
    }
}
