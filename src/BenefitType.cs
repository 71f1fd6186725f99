/// <summary>
/// Count is the number of benefits, 12, and can be used to size arrays.
/// </summary>
public enum BenefitType
{
	need_gem,
	xp_buff,
	gold_drop_buff,
	item_drop_buff,
	enchant_buff,
	stamina_charge,
	pvp_count,
	infinite_count,
	bossrelay_count,
	today_shop_refresh_count,
	use_potion,
	free_revival,
	Count,
	// Columns of the VIP table that are not benefits.
	vip_value,
	reward_box,
	unique_reward_box
}
