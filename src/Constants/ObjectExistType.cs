namespace Constants
{
    /// <summary>
    /// Marks of an actor's exist type that the modes test: a monster (ActorExistType's bit), and a
    /// hero watching until revived (the bit after ActorExistType's last).
    /// </summary>
    public enum ObjectExistType
    {
        Monster = (int)ActorExistType.Monster,
        ObserverToRevive = 2048,
    }
}
