using Nettention.Proud;

namespace RenleTraC2C
{
	/// <summary>
	/// Message IDs for channel peers (client to client, sent to the channel group or one peer), numbered in one block starting at 5001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID ChannelChat = (RmiID)5001;
		public const RmiID HeroInfo = (RmiID)5002;
		public const RmiID HeroChangeState = (RmiID)5003;
		public const RmiID HeroChangeEquipedItem = (RmiID)5004;
		public const RmiID HeroChangeEquipedCostume = (RmiID)5005;
		public const RmiID HeroChangeVisibleCostume = (RmiID)5006;
		public const RmiID HeroChangeName = (RmiID)5007;
		public const RmiID HeroChangeGuild = (RmiID)5008;
		public const RmiID HeroLevelUp = (RmiID)5009;
		public const RmiID HeroDash = (RmiID)5010;
		public const RmiID RequestPVP = (RmiID)5011;
		public const RmiID CancelPVP = (RmiID)5012;
		public const RmiID DenyPVP = (RmiID)5013;
		public const RmiID FailedPVP = (RmiID)5014;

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
