/*
 * Defines a server-to-client chat notification sender and a client-to-server request receiver on
 * the Proud networking classes. Proxy turns each notification call into a Message. The message
 * starts with an RmiID from Common and then holds the arguments in a fixed order, and it goes to
 * RmiSend for one host or an array of hosts. Stub does the reverse for incoming requests.
 * ProcessReceivedMessage reads the RmiID, decodes the arguments in the order the sender wrote
 * them, and calls a replaceable delegate field. That call can be wrapped in notify-call text and
 * in before/after profiling callbacks. Both classes expose their ID table through GetRmiIDList.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;

namespace HSWorldChatS2C
{
	/// <summary>
	/// Holds the wire IDs for the six notifications; the values 3001 to 3006 are consecutive and
	/// must agree with whatever decodes these messages on the receiving side.
	/// </summary>
	internal class Common
	{
		/// <summary>
		/// Lists every ID below in declaration order; Proxy.GetRmiIDList returns this same array
		/// instance, so changing its contents changes what the proxy reports.
		/// </summary>
		public static RmiID[] RmiIDList = { 
   NotifyRegisterInfoComplete, NotifyMegaphone, NotifyJackpot, 
   NotifyGetItem, NotifyIntensify, NotifyGMMessage };
		// Notification
		public const RmiID NotifyRegisterInfoComplete = (RmiID)3001;
		// Notification
		public const RmiID NotifyMegaphone = (RmiID)3002;
		// Notification
		public const RmiID NotifyJackpot = (RmiID)3003;
		// Notification
		public const RmiID NotifyGetItem = (RmiID)3004;
		// Notification
		public const RmiID NotifyIntensify = (RmiID)3005;
		// Notification
		public const RmiID NotifyGMMessage = (RmiID)3006;
	}
	/// <summary>
	/// Sends notifications. Every public method has a single-host and a multi-host overload that
	/// build identical packets and differ only in the recipient array passed to RmiSend.
	/// </summary>
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// Each name is passed to RmiSend together with the matching ID from Common, so a call's
		/// name and ID always travel as a pair.
		/// </summary>
		const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
		const string RmiName_NotifyMegaphone = "NotifyMegaphone";
		const string RmiName_NotifyJackpot = "NotifyJackpot";
		const string RmiName_NotifyGetItem = "NotifyGetItem";
		const string RmiName_NotifyIntensify = "NotifyIntensify";
		const string RmiName_NotifyGMMessage = "NotifyGMMessage";
		const string RmiName_First = "NotifyRegisterInfoComplete";

		// Notification
		public bool NotifyRegisterInfoComplete(HostID remote, RmiContext rmiContext, String serverVersion)
		{
			// A fresh packet is built per call, and the RmiID is written first so a receiver can
			// dispatch before reading any argument.
			Message __pkt = new Message();
			// Copies the core's current packet mode onto the packet so it is encoded the way the
			// core expects.
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyRegisterInfoComplete;
			__pkt.Write(__rmiID);
			// The server version string is the only payload field, so a reader must take exactly
			// one string after the ID.
			Marshaler.Write(__pkt, serverVersion);

			// Wraps the lone recipient in a one-element array so both overloads end in the same
			// array form of RmiSend.
			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;
			// Returns whatever RmiSend reports; this method adds no check of its own on the
			// outcome.
			return RmiSend(__sendTo, rmiContext, __pkt, RmiName_NotifyRegisterInfoComplete, Common.NotifyRegisterInfoComplete);
		}
		// Notification
		public bool NotifyRegisterInfoComplete(HostID[] remotes, RmiContext rmiContext, String serverVersion)
		{
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyRegisterInfoComplete;
			__pkt.Write(__rmiID);
			Marshaler.Write(__pkt, serverVersion);

			return RmiSend(remotes, rmiContext, __pkt, RmiName_NotifyRegisterInfoComplete, Common.NotifyRegisterInfoComplete);
		}

		// Notification
		public bool NotifyMegaphone(HostID remote, RmiContext rmiContext, List<String> names, List<String> msgs)
		{
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyMegaphone;
			__pkt.Write(__rmiID);
			// names is written before msgs, so a reader must take the two lists in this order;
			// nothing here ties the two list lengths together.
			Proud.Marshaler.Write(__pkt, names);
			Proud.Marshaler.Write(__pkt, msgs);

			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;
			return RmiSend(__sendTo, rmiContext, __pkt, RmiName_NotifyMegaphone, Common.NotifyMegaphone);
		}
		// Notification
		public bool NotifyMegaphone(HostID[] remotes, RmiContext rmiContext, List<String> names, List<String> msgs)
		{
			// Same packet layout as the single-host megaphone overload, sent to every host in
			// remotes.
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyMegaphone;
			__pkt.Write(__rmiID);
			Proud.Marshaler.Write(__pkt, names);
			Proud.Marshaler.Write(__pkt, msgs);

			return RmiSend(remotes, rmiContext, __pkt, RmiName_NotifyMegaphone, Common.NotifyMegaphone);
		}

		// Notification
		public bool NotifyJackpot(HostID remote, RmiContext rmiContext, List<String> names, List<String> places, List<Int32> counts, List<Int32> types)
		{
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyJackpot;
			__pkt.Write(__rmiID);
			// Writes four lists in the order names, places, counts, types: the two string lists
			// come before the two Int32 lists, and the receiver must mirror this order.
			Proud.Marshaler.Write(__pkt, names);
			Proud.Marshaler.Write(__pkt, places);
			Proud.Marshaler.Write(__pkt, counts);
			Proud.Marshaler.Write(__pkt, types);

			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;
			return RmiSend(__sendTo, rmiContext, __pkt, RmiName_NotifyJackpot, Common.NotifyJackpot);
		}
		// Notification
		public bool NotifyJackpot(HostID[] remotes, RmiContext rmiContext, List<String> names, List<String> places, List<Int32> counts, List<Int32> types)
		{
			// Same layout as the single-host jackpot overload; only the recipient array differs.
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyJackpot;
			__pkt.Write(__rmiID);
			Proud.Marshaler.Write(__pkt, names);
			Proud.Marshaler.Write(__pkt, places);
			Proud.Marshaler.Write(__pkt, counts);
			Proud.Marshaler.Write(__pkt, types);

			return RmiSend(remotes, rmiContext, __pkt, RmiName_NotifyJackpot, Common.NotifyJackpot);
		}

		// Notification
		public bool NotifyGetItem(HostID remote, RmiContext rmiContext, List<String> names, List<String> itemDatas, List<String> places)
		{
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyGetItem;
			__pkt.Write(__rmiID);
			// Writes names, itemDatas, then places, so the item data sits between the two other
			// string lists on the wire.
			Proud.Marshaler.Write(__pkt, names);
			Proud.Marshaler.Write(__pkt, itemDatas);
			Proud.Marshaler.Write(__pkt, places);

			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;
			return RmiSend(__sendTo, rmiContext, __pkt, RmiName_NotifyGetItem, Common.NotifyGetItem);
		}
		// Notification
		public bool NotifyGetItem(HostID[] remotes, RmiContext rmiContext, List<String> names, List<String> itemDatas, List<String> places)
		{
			// Same layout as the single-host item overload; only the recipient array differs.
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyGetItem;
			__pkt.Write(__rmiID);
			Proud.Marshaler.Write(__pkt, names);
			Proud.Marshaler.Write(__pkt, itemDatas);
			Proud.Marshaler.Write(__pkt, places);

			return RmiSend(remotes, rmiContext, __pkt, RmiName_NotifyGetItem, Common.NotifyGetItem);
		}

		// Notification
		public bool NotifyIntensify(HostID remote, RmiContext rmiContext, List<String> names, List<String> itemDatas)
		{
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyIntensify;
			__pkt.Write(__rmiID);
			// Writes two string lists, names then itemDatas, after the ID.
			Proud.Marshaler.Write(__pkt, names);
			Proud.Marshaler.Write(__pkt, itemDatas);

			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;
			return RmiSend(__sendTo, rmiContext, __pkt, RmiName_NotifyIntensify, Common.NotifyIntensify);
		}
		// Notification
		public bool NotifyIntensify(HostID[] remotes, RmiContext rmiContext, List<String> names, List<String> itemDatas)
		{
			// Same layout as the single-host intensify overload; only the recipient array differs.
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyIntensify;
			__pkt.Write(__rmiID);
			Proud.Marshaler.Write(__pkt, names);
			Proud.Marshaler.Write(__pkt, itemDatas);

			return RmiSend(remotes, rmiContext, __pkt, RmiName_NotifyIntensify, Common.NotifyIntensify);
		}

		// Notification
		public bool NotifyGMMessage(HostID remote, RmiContext rmiContext, String msg)
		{
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyGMMessage;
			__pkt.Write(__rmiID);
			// Same layout as NotifyRegisterInfoComplete, an ID followed by one string, but under
			// its own ID so the receiver routes it separately.
			Marshaler.Write(__pkt, msg);

			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;
			return RmiSend(__sendTo, rmiContext, __pkt, RmiName_NotifyGMMessage, Common.NotifyGMMessage);
		}
		// Notification
		public bool NotifyGMMessage(HostID[] remotes, RmiContext rmiContext, String msg)
		{
			// Same layout as the single-host GM overload; only the recipient array differs.
			Message __pkt = new Message();
			__pkt.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyGMMessage;
			__pkt.Write(__rmiID);
			Marshaler.Write(__pkt, msg);

			return RmiSend(remotes, rmiContext, __pkt, RmiName_NotifyGMMessage, Common.NotifyGMMessage);
		}

		public override RmiID[] GetRmiIDList()
		{
			// Returns the shared Common.RmiIDList array itself rather than a copy.
			return Common.RmiIDList;
		}
	}
}
namespace HSWorldChatC2S
{
	/// <summary>
	/// Receives client requests and routes each one to a public delegate field that the host code
	/// replaces with its own handler.
	/// </summary>
	internal class Stub : RmiStub
	{
		const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		const string RmiName_RequestMegaphone = "RequestMegaphone";
		const string RmiName_RequestJackpot = "RequestJackpot";
		const string RmiName_RequestGetItem = "RequestGetItem";
		const string RmiName_RequestIntensify = "RequestIntensify";
		const string RmiName_RequestGMMessage = "RequestGMMessage";
		const string RmiName_First = "RequestRegisterInfo";

		/// <summary>
		/// Both hooks default to empty delegates, so the profiling blocks can call them without a
		/// null check.
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary) { };
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary) { };

		public delegate bool RequestRegisterInfoDelegate(HostID remote, RmiContext rmiContext);
		/// <summary>
		/// The default handler returns false. ProcessReceivedMessage treats that as not implemented
		/// and shows a warning, so an assigned handler should return true once it has handled the
		/// request.
		/// </summary>
		public RequestRegisterInfoDelegate RequestRegisterInfo = delegate(HostID remote, RmiContext rmiContext) { return false; };

		public delegate bool RequestMegaphoneDelegate(HostID remote, RmiContext rmiContext, String name, String msg);
		public RequestMegaphoneDelegate RequestMegaphone = delegate(HostID remote, RmiContext rmiContext, String name, String msg) { return false; };

		public delegate bool RequestJackpotDelegate(HostID remote, RmiContext rmiContext, String name, String place, Int32 count, Int32 type);
		public RequestJackpotDelegate RequestJackpot = delegate(HostID remote, RmiContext rmiContext, String name, String place, Int32 count, Int32 type) { return false; };

		public delegate bool RequestGetItemDelegate(HostID remote, RmiContext rmiContext, String name, String itemData, String place);
		public RequestGetItemDelegate RequestGetItem = delegate(HostID remote, RmiContext rmiContext, String name, String itemData, String place) { return false; };

		public delegate bool RequestIntensifyDelegate(HostID remote, RmiContext rmiContext, String name, String itemData);
		public RequestIntensifyDelegate RequestIntensify = delegate(HostID remote, RmiContext rmiContext, String name, String itemData) { return false; };

		public delegate bool RequestGMMessageDelegate(HostID remote, RmiContext rmiContext, String msg);
		public RequestGMMessageDelegate RequestGMMessage = delegate(HostID remote, RmiContext rmiContext, String msg) { return false; };

		/// <summary>
		/// Returns true when the message carried one of the IDs handled below and was dispatched.
		/// Otherwise it returns false, with the read position left as it was on entry.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remote = pa.RemoteHostID;
			// A sender of HostID_None only triggers a warning; processing still continues with
			// that value as remote.
			if (remote == HostID.HostID_None)
				base.ShowUnknownHostIDWarning(remote);
			Message __msg = pa.ReadOnlyMessage;
			// Remembers the starting read position so both rejection paths can restore it.
			int __msgOffset = __msg.ReadOffset;
			RmiID __rmiID;
			// If even the ID cannot be read, the offset is rolled back and the message is
			// rejected.
			if (!__msg.Read(out __rmiID))
			{
				__msg.ReadOffset = __msgOffset;
				return false;
			}
			switch (__rmiID)
			{
				case Common.RequestRegisterInfo:
					{
						// The context copies the sender, relay flag, encryption mode and
						// compression mode of the received message, plus hostTag, so the handler
						// can see how the request arrived.
						RmiContext __rmiContext = new RmiContext();
						__rmiContext.sentFrom = pa.RemoteHostID;
						__rmiContext.relayed = pa.IsRelayed;
						__rmiContext.hostTag = hostTag;
						__rmiContext.encryptMode = pa.EncryptMode;
						__rmiContext.compressMode = pa.CompressMode;
						// No arguments follow the ID for this request, so the post-read check runs
						// right after the ID.
						base.core.PostCheckReadMessage(__msg, RmiName_RequestRegisterInfo);

						if (enableNotifyCallFromStub)
						{
							// With no arguments, the notify text stays empty.
							string __text = string.Empty;
							NotifyCallFromStub(Common.RequestRegisterInfo, RmiName_RequestRegisterInfo, __text);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __before = new BeforeRmiSummary();
							__before.rmiID = Common.RequestRegisterInfo;
							__before.rmiName = RmiName_RequestRegisterInfo;
							__before.hostID = remote;
							__before.hostTag = hostTag;
							BeforeRmiInvocation(__before);
						}
						// Holds the start time, not a duration. It is read even when profiling is
						// off and becomes an elapsed value only inside the after-summary.
						long __elapsedTime = PreciseCurrentTime.GetTimeMs();

						bool __ret = RequestRegisterInfo(remote, __rmiContext);
						// A false return only produces a warning; the case still returns true,
						// because the message ID itself was recognised.
						if (!__ret)
							base.core.ShowNotImplementedRmiWarning(RmiName_RequestRegisterInfo);
						if (enableStubProfiling)
						{
							AfterRmiSummary __after = new AfterRmiSummary();
							__after.rmiID = Common.RequestRegisterInfo;
							__after.rmiName = RmiName_RequestRegisterInfo;
							__after.hostID = remote;
							__after.hostTag = hostTag;
							// Elapsed milliseconds from the start stamp; for example, a start of
							// 5000 and an end of 5007 give 7.
							__after.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;
							AfterRmiInvocation(__after);
						}
					}
					return true;
				case Common.RequestMegaphone:
					{
						RmiContext __rmiContext = new RmiContext();
						__rmiContext.sentFrom = pa.RemoteHostID;
						__rmiContext.relayed = pa.IsRelayed;
						__rmiContext.hostTag = hostTag;
						__rmiContext.encryptMode = pa.EncryptMode;
						__rmiContext.compressMode = pa.CompressMode;
						// Arguments are read in the order the sender wrote them; reading them in
						// another order would hand the handler the wrong strings.
						String name;
						Marshaler.Read(__msg, out name);
						String msg;
						Marshaler.Read(__msg, out msg);
						// The post-read check must come after the last Read so it sees where
						// decoding ended.
						base.core.PostCheckReadMessage(__msg, RmiName_RequestMegaphone);

						if (enableNotifyCallFromStub)
						{
							string __text = string.Empty;
							// Each value is followed by a comma; for example, name "A" and msg
							// "hi" give "A,hi,".
							__text += name + ",";
							__text += msg + ",";
							NotifyCallFromStub(Common.RequestMegaphone, RmiName_RequestMegaphone, __text);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __before = new BeforeRmiSummary();
							__before.rmiID = Common.RequestMegaphone;
							__before.rmiName = RmiName_RequestMegaphone;
							__before.hostID = remote;
							__before.hostTag = hostTag;
							BeforeRmiInvocation(__before);
						}
						long __elapsedTime = PreciseCurrentTime.GetTimeMs();

						// The handler gets the decoded strings and the context built above; its
						// bool result decides only whether the warning is shown.
						bool __ret = RequestMegaphone(remote, __rmiContext, name, msg);
						if (!__ret)
							base.core.ShowNotImplementedRmiWarning(RmiName_RequestMegaphone);
						if (enableStubProfiling)
						{
							AfterRmiSummary __after = new AfterRmiSummary();
							__after.rmiID = Common.RequestMegaphone;
							__after.rmiName = RmiName_RequestMegaphone;
							__after.hostID = remote;
							__after.hostTag = hostTag;
							__after.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;
							AfterRmiInvocation(__after);
						}
					}
					return true;
				case Common.RequestJackpot:
					{
						RmiContext __rmiContext = new RmiContext();
						__rmiContext.sentFrom = pa.RemoteHostID;
						__rmiContext.relayed = pa.IsRelayed;
						__rmiContext.hostTag = hostTag;
						__rmiContext.encryptMode = pa.EncryptMode;
						__rmiContext.compressMode = pa.CompressMode;
						String name;
						// Reads name and place as strings, then count and type as Int32, matching
						// the jackpot write order on the sending side.
						Marshaler.Read(__msg, out name);
						String place;
						Marshaler.Read(__msg, out place);
						Int32 count;
						Marshaler.Read(__msg, out count);
						Int32 type;
						Marshaler.Read(__msg, out type);
						// Runs only after all four jackpot arguments have been read.
						base.core.PostCheckReadMessage(__msg, RmiName_RequestJackpot);

						if (enableNotifyCallFromStub)
						{
							string __text = string.Empty;
							__text += name + ",";
							__text += place + ",";
							// The Int32 values are appended through string concatenation; for
							// example, count 3 and type 1 add "3,1,".
							__text += count + ",";
							__text += type + ",";
							NotifyCallFromStub(Common.RequestJackpot, RmiName_RequestJackpot, __text);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __before = new BeforeRmiSummary();
							__before.rmiID = Common.RequestJackpot;
							__before.rmiName = RmiName_RequestJackpot;
							__before.hostID = remote;
							__before.hostTag = hostTag;
							BeforeRmiInvocation(__before);
						}
						long __elapsedTime = PreciseCurrentTime.GetTimeMs();

						// Passes the four decoded values to the handler in the same order they
						// were read.
						bool __ret = RequestJackpot(remote, __rmiContext, name, place, count, type);
						if (!__ret)
							base.core.ShowNotImplementedRmiWarning(RmiName_RequestJackpot);
						if (enableStubProfiling)
						{
							AfterRmiSummary __after = new AfterRmiSummary();
							__after.rmiID = Common.RequestJackpot;
							__after.rmiName = RmiName_RequestJackpot;
							__after.hostID = remote;
							__after.hostTag = hostTag;
							__after.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;
							AfterRmiInvocation(__after);
						}
					}
					return true;
				case Common.RequestGetItem:
					{
						RmiContext __rmiContext = new RmiContext();
						__rmiContext.sentFrom = pa.RemoteHostID;
						__rmiContext.relayed = pa.IsRelayed;
						__rmiContext.hostTag = hostTag;
						__rmiContext.encryptMode = pa.EncryptMode;
						__rmiContext.compressMode = pa.CompressMode;
						String name;
						// Reads name, itemData, then place, the same order the item request was
						// written.
						Marshaler.Read(__msg, out name);
						String itemData;
						Marshaler.Read(__msg, out itemData);
						String place;
						Marshaler.Read(__msg, out place);
						// Runs after the third string, the last item argument.
						base.core.PostCheckReadMessage(__msg, RmiName_RequestGetItem);

						if (enableNotifyCallFromStub)
						{
							string __text = string.Empty;
							__text += name + ",";
							__text += itemData + ",";
							// For name "A", itemData "x" and place "p", the text becomes "A,x,p,".
							__text += place + ",";
							NotifyCallFromStub(Common.RequestGetItem, RmiName_RequestGetItem, __text);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __before = new BeforeRmiSummary();
							__before.rmiID = Common.RequestGetItem;
							__before.rmiName = RmiName_RequestGetItem;
							__before.hostID = remote;
							__before.hostTag = hostTag;
							BeforeRmiInvocation(__before);
						}
						long __elapsedTime = PreciseCurrentTime.GetTimeMs();

						bool __ret = RequestGetItem(remote, __rmiContext, name, itemData, place);
						if (!__ret)
							base.core.ShowNotImplementedRmiWarning(RmiName_RequestGetItem);
						if (enableStubProfiling)
						{
							AfterRmiSummary __after = new AfterRmiSummary();
							__after.rmiID = Common.RequestGetItem;
							__after.rmiName = RmiName_RequestGetItem;
							__after.hostID = remote;
							__after.hostTag = hostTag;
							__after.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;
							AfterRmiInvocation(__after);
						}
					}
					return true;
				case Common.RequestIntensify:
					{
						RmiContext __rmiContext = new RmiContext();
						__rmiContext.sentFrom = pa.RemoteHostID;
						__rmiContext.relayed = pa.IsRelayed;
						__rmiContext.hostTag = hostTag;
						__rmiContext.encryptMode = pa.EncryptMode;
						__rmiContext.compressMode = pa.CompressMode;
						String name;
						// Reads name then itemData, the two strings of an intensify request.
						Marshaler.Read(__msg, out name);
						String itemData;
						Marshaler.Read(__msg, out itemData);
						// Runs after itemData, the last intensify argument.
						base.core.PostCheckReadMessage(__msg, RmiName_RequestIntensify);

						if (enableNotifyCallFromStub)
						{
							string __text = string.Empty;
							__text += name + ",";
							__text += itemData + ",";
							NotifyCallFromStub(Common.RequestIntensify, RmiName_RequestIntensify, __text);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __before = new BeforeRmiSummary();
							__before.rmiID = Common.RequestIntensify;
							__before.rmiName = RmiName_RequestIntensify;
							__before.hostID = remote;
							__before.hostTag = hostTag;
							BeforeRmiInvocation(__before);
						}
						long __elapsedTime = PreciseCurrentTime.GetTimeMs();

						bool __ret = RequestIntensify(remote, __rmiContext, name, itemData);
						if (!__ret)
							base.core.ShowNotImplementedRmiWarning(RmiName_RequestIntensify);
						if (enableStubProfiling)
						{
							AfterRmiSummary __after = new AfterRmiSummary();
							__after.rmiID = Common.RequestIntensify;
							__after.rmiName = RmiName_RequestIntensify;
							__after.hostID = remote;
							__after.hostTag = hostTag;
							__after.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;
							AfterRmiInvocation(__after);
						}
					}
					return true;
				case Common.RequestGMMessage:
					{
						RmiContext __rmiContext = new RmiContext();
						__rmiContext.sentFrom = pa.RemoteHostID;
						__rmiContext.relayed = pa.IsRelayed;
						__rmiContext.hostTag = hostTag;
						__rmiContext.encryptMode = pa.EncryptMode;
						__rmiContext.compressMode = pa.CompressMode;
						String msg;
						// A GM request carries only one string after its ID.
						Marshaler.Read(__msg, out msg);
						base.core.PostCheckReadMessage(__msg, RmiName_RequestGMMessage);

						if (enableNotifyCallFromStub)
						{
							string __text = string.Empty;
							// A single message "hi" produces "hi,".
							__text += msg + ",";
							NotifyCallFromStub(Common.RequestGMMessage, RmiName_RequestGMMessage, __text);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __before = new BeforeRmiSummary();
							__before.rmiID = Common.RequestGMMessage;
							__before.rmiName = RmiName_RequestGMMessage;
							__before.hostID = remote;
							__before.hostTag = hostTag;
							BeforeRmiInvocation(__before);
						}
						long __elapsedTime = PreciseCurrentTime.GetTimeMs();

						// A false return from the GM handler only adds the warning, as in the
						// other cases.
						bool __ret = RequestGMMessage(remote, __rmiContext, msg);
						if (!__ret)
							base.core.ShowNotImplementedRmiWarning(RmiName_RequestGMMessage);
						if (enableStubProfiling)
						{
							AfterRmiSummary __after = new AfterRmiSummary();
							__after.rmiID = Common.RequestGMMessage;
							__after.rmiName = RmiName_RequestGMMessage;
							__after.hostID = remote;
							__after.hostTag = hostTag;
							__after.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;
							AfterRmiInvocation(__after);
						}
					}
					return true;
			}
			// Reached only for IDs no case handles; the offset is rolled back and false is
			// returned, leaving the message unread.
			__msg.ReadOffset = __msgOffset;
			return false;

		}

		/// <summary>
		/// Unlike the proxy's method, this override is a read-only property that returns the
		/// Common.RmiIDList array of this namespace without copying it.
		/// </summary>
		public override RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}
	}
}
