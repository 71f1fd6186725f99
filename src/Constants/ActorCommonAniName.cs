/*
 * Common actor animation names, numbered 0 through 32 in declaration order. Most follow a
 * name_number form; end alone has no suffix, so a reordering changes the numbers that follow it.
 */
namespace Constants
{
    public enum ActorCommonAniName : int
    {
        start_001 = 0,
        end,
        idle_001,
        atk_idle_001,
        walk_001,
        run_001,
        turnleft_001,
        turnright_001,
        damage_001,
        damage_left_001,
        damage_right_001,
        damage_recovery_001,
        knockback_001,
        stun_001,
        die_001,
        die_002,
        levelup_001,
        /// <summary>
        /// Variants like idle_002 sit after the first block; moving them beside idle_001 would
        /// renumber every member in between.
        /// </summary>
        idle_002,
        run_atk_001,
        knockback_atk_001,
        roar_001,
        rest_001,
        idle_003,
        clear_001,
        clear_002,
        start_002,
        start_idle_001,
        revive_001,
        standup_001,
        fishing_start_001,
        fishing_loop_001,
        fishing_end_001,
        resdamage_001,
    }
}
