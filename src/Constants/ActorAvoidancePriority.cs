/*
 * Avoidance priority levels in steps of ten; each name spells out its own value.
 */
namespace Constants
{
    public enum ActorAvoidancePriority : int
    {
        P0 = 0,
        P10 = 10,
        P20 = 20,
        P30 = 30,
        P40 = 40,
        P50 = 50,
        P60 = 60,
        P70 = 70,
        P80 = 80,
        P90 = 90,
    }
}
