/// <summary>
/// Action codes the actor states compare input with.
/// </summary>
public static class ActionCode
{
    /// <summary>
    /// The attack button's action, which continues the default attack combo.
    /// </summary>
    public const int DefaultAtkInputAction = Constants.IMKeyDefaultAction.punch;
}
