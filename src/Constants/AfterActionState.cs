/*
 * Four post-action behaviours, numbered 0 to 3 in declaration order.
 */
namespace Constants
{
    public enum AfterActionState : int
    {
        Only_animation = 0,
        Hold,
        DisAppear,
        ShippingProb,
    }
}
