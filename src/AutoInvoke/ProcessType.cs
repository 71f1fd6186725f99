/*
 * Numbers the give-buff and take-buff phases, each before or after; None sits apart at 10000.
 */
namespace AutoInvoke
{
    public enum ProcessType : int
    {
        GiveBuff_Before,
        GiveBuff_After,
        TakeBuff_Before,
        TakeBuff_After,
        None = 10000,
    }
}
