namespace Constants
{
    /// <summary>
    /// Marks of an actor's exist type that the modes test: a monster (ActorExistType's bit), and the
    /// actors the infinity tower clears when its run is over, the round's monsters (the same bit).
    /// </summary>
    public enum ObjectExistType
    {
        Monster = (int)ActorExistType.Monster,
        ObserverToRevive = (int)ActorExistType.Monster,
    }
}
