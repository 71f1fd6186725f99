using Nettention.Proud;

namespace HSPVPS2C
{
	/// <summary>
	/// Message IDs for the PVP server's replies (server to client), numbered in one block starting at 7001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID NotifyRegisterInfoComplete = (RmiID)7001;
		public const RmiID NotifyJudgement = (RmiID)7002;

		public static RmiID[] RmiIDList = new RmiID[]{
			NotifyRegisterInfoComplete,
			NotifyJudgement
		};
	}
}
