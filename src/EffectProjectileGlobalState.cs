/// <summary>
/// The global state of an effect projectile (a moving effect that hits what it passes, as the
/// knight's tornado): it is built before its projectile exists, so the owner comes later through
/// SetOwner, and it handles the events every projectile handles.
/// </summary>
public class EffectProjectileGlobalState : ProjectileGlobalState
{
	public EffectProjectileGlobalState()
	{
	}
}
