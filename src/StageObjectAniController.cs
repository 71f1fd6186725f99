/// <summary>
/// The animation of a breakable stage object (barrel, bookshelf, barrier): clips are named
/// without a prefix, as the object's model holds them.
/// </summary>
public class StageObjectAniController : AnimationControllerBase
{
}
