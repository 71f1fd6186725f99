using Nettention.Proud;

namespace HSPVPC2S
{
	/// <summary>
	/// Message IDs of the calls of the client to the PVP server,
	/// numbered in one block starting at 2001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID RequestRegisterInfo = (RmiID)2001;
		public const RmiID RequestJudgement = (RmiID)2002;
		public const RmiID RequestDecreaseHP = (RmiID)2003;
		public const RmiID RequestDecreaseLife = (RmiID)2004;
		public const RmiID RequestFinishMatch = (RmiID)2005;

		public static RmiID[] RmiIDList = new RmiID[]{
			RequestRegisterInfo,
			RequestJudgement,
			RequestDecreaseHP,
			RequestDecreaseLife,
			RequestFinishMatch
		};
	}
}
