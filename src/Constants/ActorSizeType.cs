/*
 * Sizes run from 1 to 4 and Undefined is -1, so the default 0 names no member.
 */
namespace Constants
{
    public enum ActorSizeType : int
    {
        Undefined = -1,
        Small = 1,
        Medium = 2,
        Large = 3,
        SuperLarge = 4,
    }
}
