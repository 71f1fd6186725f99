/*
 * Zero-based column positions for achievement rows, from text_code at 0 to icon_name_dis at 19.
 * Inserting a member shifts every index after it.
 */
namespace Constants
{
    public enum AchieveColum : int
    {
        text_code = 0,
        achieve_type,
        achieve_check_type,
        complete_code,
        complete_value,
        use_able,
        need_level,
        start,
        keep,
        reward_gold,
        reward_herocoin,
        reward_gem,
        reward_stamina,
        reward_item_code,
        reward_item_count,
        next_achieve1_code,
        next_achieve2_code,
        next_achieve3_code,
        icon_name_nor,
        icon_name_dis,
    }
}
