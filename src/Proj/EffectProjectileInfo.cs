namespace Proj
{
    /// <summary>
    /// The settings of an effect projectile (a moving effect that hits what it passes). Besides
    /// the projectile settings it carries the target the effect heads for, if any.
    /// </summary>
    public class EffectProjectileInfo : ProjectileInfo
    {
    }
}
