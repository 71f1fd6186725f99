/// <summary>
/// Marks a class as a singleton; SingletonGameObjectBase implements it, so every manager built on
/// it meets the constraint of the realtime net managers.
/// </summary>
public interface ISingletonBase
{
}
