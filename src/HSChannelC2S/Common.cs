/*
 * Declares the Proud RMI message IDs for client-to-server channel and party requests as
 * consecutive RmiID constants from 2001 to 2009, and gathers all nine in one static array.
 */
using Nettention.Proud;

namespace HSChannelC2S
{
	class Common
	{
		///////////////////////////////////////////////////////////////////////
		//
		// ЗЄЙж РхДчРкїЎАд іЦОЖБвїл ИЮЅЅБо БО (2000°Ф ЅєЕЧАУ)
		//
		///////////////////////////////////////////////////////////////////////
		public const RmiID RequestRegisterInfo = (RmiID)2001;
		public const RmiID RequestJoinChannel = (RmiID)2002;
		public const RmiID RequestLeaveChannel = (RmiID)2003;
		public const RmiID RequestChangeChannel = (RmiID)2004;

		/// <summary>
		/// Numbering continues without a gap from the channel requests, so each ID stays unique.
		/// </summary>
		public const RmiID RequestSecret = (RmiID)2005;
		public const RmiID RequestParty = (RmiID)2006;
		public const RmiID RequestCancelParty = (RmiID)2007;
		public const RmiID RequestDenyParty = (RmiID)2008;
		/// <summary>
		/// A new ID added here must also be added to RmiIDList below, because that array is listed
		/// out by hand from these constants.
		/// </summary>
		public const RmiID RequestFailedParty = (RmiID)2009;

		///////////////////////////////////////////////////////////////////
		//
		// іЄАЗ RMIID ёс·П
		//
		///////////////////////////////////////////////////////////////////
		public static RmiID[] RmiIDList = new RmiID[]{
			RequestRegisterInfo,
			RequestJoinChannel,
			RequestLeaveChannel,
			RequestChangeChannel,

			RequestSecret,
			RequestParty,
			RequestCancelParty,
			RequestDenyParty,
			RequestFailedParty
		};
	}
}
