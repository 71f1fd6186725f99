/*
 * Two negative marker values: Immunity is -10 and Damaged is -1.
 */
namespace Constants
{
    public enum ApraxicStateReplace : int
    {
        Immunity = -10,
        Damaged = -1,
    }
}
