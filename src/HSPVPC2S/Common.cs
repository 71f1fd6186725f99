using Nettention.Proud;

namespace HSPVPC2S
{
	/// <summary>
	/// Message IDs for the PVP server (client to server), numbered in one block starting at 6001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID RequestRegisterInfo = (RmiID)6001;
		public const RmiID RequestJudgement = (RmiID)6002;
		public const RmiID RequestDecreaseHP = (RmiID)6003;
		public const RmiID RequestDecreaseLife = (RmiID)6004;
		public const RmiID RequestFinishMatch = (RmiID)6005;

		public static RmiID[] RmiIDList = new RmiID[]{
			RequestRegisterInfo,
			RequestJudgement,
			RequestDecreaseHP,
			RequestDecreaseLife,
			RequestFinishMatch
		};
	}
}
