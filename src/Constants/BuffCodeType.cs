/*
 * Four kinds, Attack through EffectProjectile, numbered 0 to 3.
 */
namespace Constants
{
    public enum BuffCodeType : int
    {
        Attack,
        Skill,
        KnockBackAttack,
        EffectProjectile,
    }
}
