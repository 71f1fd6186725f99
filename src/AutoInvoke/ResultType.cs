/*
 * Two result codes: None is 0, the default, and Defend is 1.
 */
namespace AutoInvoke
{
    public enum ResultType : int
    {
        None = 0,


        Defend = 1,

    }
}
