/*
 * Sends the channel calls that peers make to each other. Each public method packs one call into a
 * Message and hands it to RmiSend, either for one host or for a list of hosts. Every method
 * follows the same steps: take the packet mode from core, write the call's ID from the 4001–4014
 * block, write the arguments in parameter order, then send with the matching name constant and the
 * same ID. Each call has two overloads, one wrapping a single HostID into a one-element array and
 * one passing a HostID array through, so both share one send path.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

namespace HSChannelC2C
{ 
	/// <summary>
	/// Call this to execute a RPC on the remote host
	/// </summary>
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// These names are passed to RmiSend alongside each ID. There is one string per call,
		/// matching the call's method name, for IDs 4001 to 4014.
		/// </summary>
		private const string RmiName_ChannelChat = "ChannelChat";
		private const string RmiName_HeroInfo = "HeroInfo";
		private const string RmiName_HeroChangeState = "HeroChangeState";
		private const string RmiName_HeroChangeEquipedItem = "HeroChangeEquipedItem";
		private const string RmiName_HeroChangeEquipedCostume = "HeroChangeEquipedCostume";
		private const string RmiName_HeroChangeVisibleCostume = "HeroChangeVisibleCostume";
		private const string RmiName_HeroChangeName = "HeroChangeName";
		private const string RmiName_HeroChangeGuild = "HeroChangeGuild";
		private const string RmiName_HeroLevelUp = "HeroLevelUp";
		private const string RmiName_HeroDash = "HeroDash";
		private const string RmiName_RequestPVP = "RequestPVP";
		private const string RmiName_CancelPVP = "CancelPVP";
		private const string RmiName_DenyPVP = "DenyPVP";
		private const string RmiName_FailedPVP = "FailedPVP";

		/// <summary>
		/// Alias for the first name in this set. It points at ChannelChat, whose ID 4001 is the
		/// lowest used here.
		/// </summary>
		private const string RmiName_First = RmiName_ChannelChat;

		public Proxy() 
		{
		}

		/// <summary>
		/// Writes the ID 4001, then the sender name, then the text. The receiving side reads fields
		/// in write order, so this order must match the array overload and the remote stub.
		/// </summary>
		public bool ChannelChat(HostID remote, RmiContext rmiContext, string name, string msg) 
		{
			Message __msg = new Message();
			// This is read from core on every call, so each message is built in the packet mode
			// the connection uses at send time.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			// The ID written into the message must equal the one passed to RmiSend below and the
			// value of Common.ChannelChat. These IDs are literals, not references to Common, so
			// change all three together.
			RmiID __rmiID = ((RmiID)(4001));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, name);
			Marshaler.Write(__msg, msg);
			// The single target is wrapped in a one-element array so both overloads use the same
			// send path. RmiSend's bool result is returned unchanged.
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ChannelChat, ((RmiID)(4001)));
		}
		
		/// <summary>
		/// The payload is built once and handed to RmiSend together with every host in remotes.
		/// </summary>
		public bool ChannelChat(HostID[] remotes, RmiContext rmiContext, string name, string msg) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4001));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, name);
			Marshaler.Write(__msg, msg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ChannelChat, ((RmiID)(4001)));
		}
		

		/// <summary>
		/// Eleven fields follow the ID 4002 in this order: userSeq, characterSeq, level,
		/// paragonLevel, classCode, name, position, direction, equipedItems, vipLevel,
		/// weaponForgeLevel. Adding or moving a field changes the layout every reading peer must
		/// decode.
		/// </summary>
		public bool HeroInfo(HostID remote, RmiContext rmiContext, int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, Vector3 position, Vector3 direction, List<int> equipedItems, int vipLevel, int weaponForgeLevel) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4002));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, userSeq);
			Marshaler.Write(__msg, characterSeq);
			Marshaler.Write(__msg, level);
			Marshaler.Write(__msg, paragonLevel);
			Marshaler.Write(__msg, classCode);
			Marshaler.Write(__msg, name);
			// position and direction are UnityEngine Vector3 values, each written through the
			// Marshaler overload for that type.
			Marshaler.Write(__msg, position);
			Marshaler.Write(__msg, direction);
			// The whole list is written as one field, so the reader must decode a list of int here
			// before it reaches vipLevel.
			Marshaler.Write(__msg, equipedItems);
			Marshaler.Write(__msg, vipLevel);
			Marshaler.Write(__msg, weaponForgeLevel);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroInfo, ((RmiID)(4002)));
		}
		
		/// <summary>
		/// Writes the same eleven fields in the same order as the single-host overload, once for
		/// all hosts in remotes.
		/// </summary>
		public bool HeroInfo(HostID[] remotes, RmiContext rmiContext, int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, Vector3 position, Vector3 direction, List<int> equipedItems, int vipLevel, int weaponForgeLevel) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4002));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, userSeq);
			Marshaler.Write(__msg, characterSeq);
			Marshaler.Write(__msg, level);
			Marshaler.Write(__msg, paragonLevel);
			Marshaler.Write(__msg, classCode);
			Marshaler.Write(__msg, name);
			Marshaler.Write(__msg, position);
			Marshaler.Write(__msg, direction);
			Marshaler.Write(__msg, equipedItems);
			Marshaler.Write(__msg, vipLevel);
			Marshaler.Write(__msg, weaponForgeLevel);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroInfo, ((RmiID)(4002)));
		}
		

		/// <summary>
		/// After the ID 4003 come position, direction, then state as an int. state is written as
		/// given, with no range check before sending.
		/// </summary>
		public bool HeroChangeState(HostID remote, RmiContext rmiContext, Vector3 position, Vector3 direction, int state) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4003));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, position);
			Marshaler.Write(__msg, direction);
			Marshaler.Write(__msg, state);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroChangeState, ((RmiID)(4003)));
		}
		
		/// <summary>
		/// Same three fields as the single-host overload, sent to every host in remotes.
		/// </summary>
		public bool HeroChangeState(HostID[] remotes, RmiContext rmiContext, Vector3 position, Vector3 direction, int state) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4003));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, position);
			Marshaler.Write(__msg, direction);
			Marshaler.Write(__msg, state);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeState, ((RmiID)(4003)));
		}
		

		/// <summary>
		/// Only the item code follows the ID 4004.
		/// </summary>
		public bool HeroChangeEquipedItem(HostID remote, RmiContext rmiContext, int itemCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4004));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, itemCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroChangeEquipedItem, ((RmiID)(4004)));
		}
		
		public bool HeroChangeEquipedItem(HostID[] remotes, RmiContext rmiContext, int itemCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4004));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, itemCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeEquipedItem, ((RmiID)(4004)));
		}
		

		/// <summary>
		/// Both lists follow the ID 4005, equipped costumes first and visible costumes second.
		/// HeroChangeVisibleCostume (4006) carries only the visible list, so the two calls are not
		/// interchangeable.
		/// </summary>
		public bool HeroChangeEquipedCostume(HostID remote, RmiContext rmiContext, List<int> equipedCostumes, List<int> visibleCostumes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4005));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, equipedCostumes);
			Marshaler.Write(__msg, visibleCostumes);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroChangeEquipedCostume, ((RmiID)(4005)));
		}
		
		public bool HeroChangeEquipedCostume(HostID[] remotes, RmiContext rmiContext, List<int> equipedCostumes, List<int> visibleCostumes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4005));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, equipedCostumes);
			Marshaler.Write(__msg, visibleCostumes);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeEquipedCostume, ((RmiID)(4005)));
		}
		

		/// <summary>
		/// Writes only the visible-costume list after the ID 4006. No equipped list is part of this
		/// message.
		/// </summary>
		public bool HeroChangeVisibleCostume(HostID remote, RmiContext rmiContext, List<int> visibleCostumes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4006));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, visibleCostumes);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroChangeVisibleCostume, ((RmiID)(4006)));
		}
		
		public bool HeroChangeVisibleCostume(HostID[] remotes, RmiContext rmiContext, List<int> visibleCostumes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4006));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, visibleCostumes);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeVisibleCostume, ((RmiID)(4006)));
		}
		

		/// <summary>
		/// Only the new name follows the ID 4007.
		/// </summary>
		public bool HeroChangeName(HostID remote, RmiContext rmiContext, string name) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4007));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, name);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroChangeName, ((RmiID)(4007)));
		}
		
		public bool HeroChangeName(HostID[] remotes, RmiContext rmiContext, string name) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4007));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, name);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeName, ((RmiID)(4007)));
		}
		

		/// <summary>
		/// The guild name and then the emblem code follow the ID 4008.
		/// </summary>
		public bool HeroChangeGuild(HostID remote, RmiContext rmiContext, string name, int emblemCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4008));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, name);
			Marshaler.Write(__msg, emblemCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroChangeGuild, ((RmiID)(4008)));
		}
		
		public bool HeroChangeGuild(HostID[] remotes, RmiContext rmiContext, string name, int emblemCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4008));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, name);
			Marshaler.Write(__msg, emblemCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeGuild, ((RmiID)(4008)));
		}
		

		/// <summary>
		/// The normal level is written before the paragon level. A reader that took them in the
		/// other order would swap the two values.
		/// </summary>
		public bool HeroLevelUp(HostID remote, RmiContext rmiContext, int levelNormal, int levelParagon) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4009));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, levelNormal);
			Marshaler.Write(__msg, levelParagon);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroLevelUp, ((RmiID)(4009)));
		}
		
		public bool HeroLevelUp(HostID[] remotes, RmiContext rmiContext, int levelNormal, int levelParagon) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4009));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, levelNormal);
			Marshaler.Write(__msg, levelParagon);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroLevelUp, ((RmiID)(4009)));
		}
		

		/// <summary>
		/// Carries no arguments. Only the ID 4010 is written, so the ID alone is the whole payload.
		/// </summary>
		public bool HeroDash(HostID remote, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4010));
			__msg.Write(__rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroDash, ((RmiID)(4010)));
		}
		
		public bool HeroDash(HostID[] remotes, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4010));
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroDash, ((RmiID)(4010)));
		}
		

		/// <summary>
		/// Ten fields follow the ID 4011 in this order: targetName, senderName, senderLevel,
		/// senderParagonLevel, senderClassCode, senderHS, senderCharSeq, ip, port, uid. The array
		/// overload below must write the same sequence.
		/// </summary>
		public bool RequestPVP(HostID remote, RmiContext rmiContext, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4011));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			Marshaler.Write(__msg, senderLevel);
			Marshaler.Write(__msg, senderParagonLevel);
			Marshaler.Write(__msg, senderClassCode);
			Marshaler.Write(__msg, senderHS);
			Marshaler.Write(__msg, senderCharSeq);
			Marshaler.Write(__msg, ip);
			// port is a ushort, so the ushort overload of Marshaler.Write is chosen. The reader
			// must read that same type here, not an int.
			Marshaler.Write(__msg, port);
			Marshaler.Write(__msg, uid);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_RequestPVP, ((RmiID)(4011)));
		}
		
		/// <summary>
		/// Builds the same ten-field payload once and sends it to every host in remotes.
		/// </summary>
		public bool RequestPVP(HostID[] remotes, RmiContext rmiContext, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4011));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			Marshaler.Write(__msg, senderLevel);
			Marshaler.Write(__msg, senderParagonLevel);
			Marshaler.Write(__msg, senderClassCode);
			Marshaler.Write(__msg, senderHS);
			Marshaler.Write(__msg, senderCharSeq);
			Marshaler.Write(__msg, ip);
			Marshaler.Write(__msg, port);
			Marshaler.Write(__msg, uid);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestPVP, ((RmiID)(4011)));
		}
		

		/// <summary>
		/// Cancel (4012), deny (4013) and failed (4014) all begin with targetName and then
		/// senderName. Only the failed call appends the int type.
		/// </summary>
		public bool CancelPVP(HostID remote, RmiContext rmiContext, string targetName, string senderName) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4012));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_CancelPVP, ((RmiID)(4012)));
		}
		
		/// <summary>
		/// Same two-name layout as the single-host CancelPVP, sent to every host in remotes.
		/// </summary>
		public bool CancelPVP(HostID[] remotes, RmiContext rmiContext, string targetName, string senderName) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4012));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			return RmiSend(remotes, rmiContext, __msg, RmiName_CancelPVP, ((RmiID)(4012)));
		}
		

		public bool DenyPVP(HostID remote, RmiContext rmiContext, string targetName, string senderName) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4013));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_DenyPVP, ((RmiID)(4013)));
		}
		
		public bool DenyPVP(HostID[] remotes, RmiContext rmiContext, string targetName, string senderName) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4013));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			return RmiSend(remotes, rmiContext, __msg, RmiName_DenyPVP, ((RmiID)(4013)));
		}
		

		/// <summary>
		/// type is written last, after the shared targetName and senderName prefix, and is sent as
		/// given without a check.
		/// </summary>
		public bool FailedPVP(HostID remote, RmiContext rmiContext, string targetName, string senderName, int type) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4014));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			Marshaler.Write(__msg, type);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_FailedPVP, ((RmiID)(4014)));
		}
		
		/// <summary>
		/// Same layout as the single-host FailedPVP: targetName, senderName, type.
		/// </summary>
		public bool FailedPVP(HostID[] remotes, RmiContext rmiContext, string targetName, string senderName, int type) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4014));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			Marshaler.Write(__msg, type);
			return RmiSend(remotes, rmiContext, __msg, RmiName_FailedPVP, ((RmiID)(4014)));
		}
		

		/// <summary>
		/// Returns Common.RmiIDList as is. This class keeps no ID list of its own, so any new call
		/// needs its ID added to that list as well.
		/// </summary>
		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
