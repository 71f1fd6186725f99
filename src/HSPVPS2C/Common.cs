using Nettention.Proud;

namespace HSPVPS2C
{
	/// <summary>
	/// Message IDs of the calls of the PVP server to the client,
	/// numbered in one block starting at 3001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID NotifyRegisterInfoComplete = (RmiID)3001;
		public const RmiID NotifyJudgement = (RmiID)3002;

		public static RmiID[] RmiIDList = new RmiID[]{
			NotifyRegisterInfoComplete,
			NotifyJudgement
		};
	}
}
