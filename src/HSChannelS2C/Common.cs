using Nettention.Proud;

// Remote RMI(= Remote Method Invocation) request and response.
namespace HSChannelS2C
{
    internal class Common
    {
        // Do not modify RMI ID. These are assigned by Proud Helper automatically.
		public const RmiID NotifyRegisterInfo = (RmiID)3001;
		public const RmiID NotifyJoinChannel = (RmiID)3002;
		public const RmiID NotifyChangeChannel = (RmiID)3003;
		public const RmiID NotifySecretResult = (RmiID)3004;
		public const RmiID NotifySecretMessage = (RmiID)3005;
		public const RmiID NotifyParty = (RmiID)3006;
		public const RmiID NotifyCancelParty = (RmiID)3007;
		public const RmiID NotifyDenyParty = (RmiID)3008;
		public const RmiID NotifyFailedParty = (RmiID)3009;
		public const RmiID NotifyBossRaidStatus = (RmiID)3010;
          
        /// <summary>
        /// IDs listed here are the ones reported through GetRmiIDList; a new Notify constant must
        /// be added to this array as well.
        /// </summary>
        public static Nettention.Proud.RmiID[] RmiIDList= { 
		NotifyRegisterInfo,
		NotifyJoinChannel,
		NotifyChangeChannel,
		NotifySecretResult,
		NotifySecretMessage,
		NotifyParty,
		NotifyCancelParty,
		NotifyDenyParty,
		NotifyFailedParty,
		NotifyBossRaidStatus,
        };
    };
}
