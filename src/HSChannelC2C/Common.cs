using Nettention.Proud;

namespace HSChannelC2C
{
	/// <summary>
	/// Message IDs of the calls of channel peers to each other (sent to the channel group or to one peer),
	/// numbered in one block starting at 4001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID ChannelChat = (RmiID)4001;
		public const RmiID HeroInfo = (RmiID)4002;
		public const RmiID HeroChangeState = (RmiID)4003;
		public const RmiID HeroChangeEquipedItem = (RmiID)4004;
		public const RmiID HeroChangeEquipedCostume = (RmiID)4005;
		public const RmiID HeroChangeVisibleCostume = (RmiID)4006;
		public const RmiID HeroChangeName = (RmiID)4007;
		public const RmiID HeroChangeGuild = (RmiID)4008;
		public const RmiID HeroLevelUp = (RmiID)4009;
		public const RmiID HeroDash = (RmiID)4010;
		public const RmiID RequestPVP = (RmiID)4011;
		public const RmiID CancelPVP = (RmiID)4012;
		public const RmiID DenyPVP = (RmiID)4013;
		public const RmiID FailedPVP = (RmiID)4014;

		public static RmiID[] RmiIDList = new RmiID[]{
			ChannelChat,
			HeroInfo,
			HeroChangeState,
			HeroChangeEquipedItem,
			HeroChangeEquipedCostume,
			HeroChangeVisibleCostume,
			HeroChangeName,
			HeroChangeGuild,
			HeroLevelUp,
			HeroDash,
			RequestPVP,
			CancelPVP,
			DenyPVP,
			FailedPVP
		};
	}
}
