/*
 * Status ailments as single-bit flags that can be combined with bitwise OR.
 */
namespace Constants
{
    /// <summary>
    /// 상태 이상 (비트 플래그)
    /// </summary>
    public enum AbnormalType : int
    {
        None = 0,
        Stun = 1,
        Frozen = 2,
        Sleep = 4,
        Fear = 8,
        Stone = 16,
        Slow = 32,
        Slow_Ice = 64,
        Slow_Tree = 128,
        Magnet = 256,
        /// <summary>
        /// 268435455 is 2^28 − 1, so All has every flag bit above set.
        /// </summary>
        All = 268435455,
    }
}
