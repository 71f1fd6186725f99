using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

namespace RenleTraC2C
{ 
	/// <summary>
	/// Call this to execute a RPC on the remote host
	/// </summary>
	internal class Proxy : RmiProxy
	{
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

		private const string RmiName_First = RmiName_ChannelChat;

		public Proxy() 
		{
		}

		public bool ChannelChat(HostID remote, RmiContext rmiContext, string name, string msg) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4001));
			msg.Write(rmiID);
			Marshaler.Write(msg, name);
			Marshaler.Write(msg, msg);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_ChannelChat, ((RmiID)(4001)));
		}
		
		public bool ChannelChat(HostID[] remotes, RmiContext rmiContext, string name, string msg) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4001));
			msg.Write(rmiID);
			Marshaler.Write(msg, name);
			Marshaler.Write(msg, msg);
			return RmiSend(remotes, rmiContext, msg, RmiName_ChannelChat, ((RmiID)(4001)));
		}
		

		public bool HeroInfo(HostID remote, RmiContext rmiContext, int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, Vector3 position, Vector3 direction, List<int> equipedItems, int vipLevel, int weaponForgeLevel) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4002));
			msg.Write(rmiID);
			Marshaler.Write(msg, userSeq);
			Marshaler.Write(msg, characterSeq);
			Marshaler.Write(msg, level);
			Marshaler.Write(msg, paragonLevel);
			Marshaler.Write(msg, classCode);
			Marshaler.Write(msg, name);
			Marshaler.Write(msg, position);
			Marshaler.Write(msg, direction);
			Marshaler.Write(msg, equipedItems);
			Marshaler.Write(msg, vipLevel);
			Marshaler.Write(msg, weaponForgeLevel);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroInfo, ((RmiID)(4002)));
		}
		
		public bool HeroInfo(HostID[] remotes, RmiContext rmiContext, int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, Vector3 position, Vector3 direction, List<int> equipedItems, int vipLevel, int weaponForgeLevel) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4002));
			msg.Write(rmiID);
			Marshaler.Write(msg, userSeq);
			Marshaler.Write(msg, characterSeq);
			Marshaler.Write(msg, level);
			Marshaler.Write(msg, paragonLevel);
			Marshaler.Write(msg, classCode);
			Marshaler.Write(msg, name);
			Marshaler.Write(msg, position);
			Marshaler.Write(msg, direction);
			Marshaler.Write(msg, equipedItems);
			Marshaler.Write(msg, vipLevel);
			Marshaler.Write(msg, weaponForgeLevel);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroInfo, ((RmiID)(4002)));
		}
		

		public bool HeroChangeState(HostID remote, RmiContext rmiContext, Vector3 position, Vector3 direction, int state) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4003));
			msg.Write(rmiID);
			Marshaler.Write(msg, position);
			Marshaler.Write(msg, direction);
			Marshaler.Write(msg, state);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroChangeState, ((RmiID)(4003)));
		}
		
		public bool HeroChangeState(HostID[] remotes, RmiContext rmiContext, Vector3 position, Vector3 direction, int state) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4003));
			msg.Write(rmiID);
			Marshaler.Write(msg, position);
			Marshaler.Write(msg, direction);
			Marshaler.Write(msg, state);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroChangeState, ((RmiID)(4003)));
		}
		

		public bool HeroChangeEquipedItem(HostID remote, RmiContext rmiContext, int itemCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4004));
			msg.Write(rmiID);
			Marshaler.Write(msg, itemCode);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroChangeEquipedItem, ((RmiID)(4004)));
		}
		
		public bool HeroChangeEquipedItem(HostID[] remotes, RmiContext rmiContext, int itemCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4004));
			msg.Write(rmiID);
			Marshaler.Write(msg, itemCode);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroChangeEquipedItem, ((RmiID)(4004)));
		}
		

		public bool HeroChangeEquipedCostume(HostID remote, RmiContext rmiContext, List<int> equipedCostumes, List<int> visibleCostumes) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4005));
			msg.Write(rmiID);
			Marshaler.Write(msg, equipedCostumes);
			Marshaler.Write(msg, visibleCostumes);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroChangeEquipedCostume, ((RmiID)(4005)));
		}
		
		public bool HeroChangeEquipedCostume(HostID[] remotes, RmiContext rmiContext, List<int> equipedCostumes, List<int> visibleCostumes) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4005));
			msg.Write(rmiID);
			Marshaler.Write(msg, equipedCostumes);
			Marshaler.Write(msg, visibleCostumes);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroChangeEquipedCostume, ((RmiID)(4005)));
		}
		

		public bool HeroChangeVisibleCostume(HostID remote, RmiContext rmiContext, List<int> visibleCostumes) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4006));
			msg.Write(rmiID);
			Marshaler.Write(msg, visibleCostumes);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroChangeVisibleCostume, ((RmiID)(4006)));
		}
		
		public bool HeroChangeVisibleCostume(HostID[] remotes, RmiContext rmiContext, List<int> visibleCostumes) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4006));
			msg.Write(rmiID);
			Marshaler.Write(msg, visibleCostumes);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroChangeVisibleCostume, ((RmiID)(4006)));
		}
		

		public bool HeroChangeName(HostID remote, RmiContext rmiContext, string name) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4007));
			msg.Write(rmiID);
			Marshaler.Write(msg, name);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroChangeName, ((RmiID)(4007)));
		}
		
		public bool HeroChangeName(HostID[] remotes, RmiContext rmiContext, string name) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4007));
			msg.Write(rmiID);
			Marshaler.Write(msg, name);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroChangeName, ((RmiID)(4007)));
		}
		

		public bool HeroChangeGuild(HostID remote, RmiContext rmiContext, string name, int emblemCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4008));
			msg.Write(rmiID);
			Marshaler.Write(msg, name);
			Marshaler.Write(msg, emblemCode);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroChangeGuild, ((RmiID)(4008)));
		}
		
		public bool HeroChangeGuild(HostID[] remotes, RmiContext rmiContext, string name, int emblemCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4008));
			msg.Write(rmiID);
			Marshaler.Write(msg, name);
			Marshaler.Write(msg, emblemCode);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroChangeGuild, ((RmiID)(4008)));
		}
		

		public bool HeroLevelUp(HostID remote, RmiContext rmiContext, int levelNormal, int levelParagon) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4009));
			msg.Write(rmiID);
			Marshaler.Write(msg, levelNormal);
			Marshaler.Write(msg, levelParagon);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroLevelUp, ((RmiID)(4009)));
		}
		
		public bool HeroLevelUp(HostID[] remotes, RmiContext rmiContext, int levelNormal, int levelParagon) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4009));
			msg.Write(rmiID);
			Marshaler.Write(msg, levelNormal);
			Marshaler.Write(msg, levelParagon);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroLevelUp, ((RmiID)(4009)));
		}
		

		public bool HeroDash(HostID remote, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4010));
			msg.Write(rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroDash, ((RmiID)(4010)));
		}
		
		public bool HeroDash(HostID[] remotes, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4010));
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroDash, ((RmiID)(4010)));
		}
		

		public bool RequestPVP(HostID remote, RmiContext rmiContext, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4011));
			msg.Write(rmiID);
			Marshaler.Write(msg, targetName);
			Marshaler.Write(msg, senderName);
			Marshaler.Write(msg, senderLevel);
			Marshaler.Write(msg, senderParagonLevel);
			Marshaler.Write(msg, senderClassCode);
			Marshaler.Write(msg, senderHS);
			Marshaler.Write(msg, senderCharSeq);
			Marshaler.Write(msg, ip);
			Marshaler.Write(msg, port);
			Marshaler.Write(msg, uid);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestPVP, ((RmiID)(4011)));
		}
		
		public bool RequestPVP(HostID[] remotes, RmiContext rmiContext, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4011));
			msg.Write(rmiID);
			Marshaler.Write(msg, targetName);
			Marshaler.Write(msg, senderName);
			Marshaler.Write(msg, senderLevel);
			Marshaler.Write(msg, senderParagonLevel);
			Marshaler.Write(msg, senderClassCode);
			Marshaler.Write(msg, senderHS);
			Marshaler.Write(msg, senderCharSeq);
			Marshaler.Write(msg, ip);
			Marshaler.Write(msg, port);
			Marshaler.Write(msg, uid);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestPVP, ((RmiID)(4011)));
		}
		

		public bool CancelPVP(HostID remote, RmiContext rmiContext, string targetName, string senderName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4012));
			msg.Write(rmiID);
			Marshaler.Write(msg, targetName);
			Marshaler.Write(msg, senderName);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_CancelPVP, ((RmiID)(4012)));
		}
		
		public bool CancelPVP(HostID[] remotes, RmiContext rmiContext, string targetName, string senderName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4012));
			msg.Write(rmiID);
			Marshaler.Write(msg, targetName);
			Marshaler.Write(msg, senderName);
			return RmiSend(remotes, rmiContext, msg, RmiName_CancelPVP, ((RmiID)(4012)));
		}
		

		public bool DenyPVP(HostID remote, RmiContext rmiContext, string targetName, string senderName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4013));
			msg.Write(rmiID);
			Marshaler.Write(msg, targetName);
			Marshaler.Write(msg, senderName);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_DenyPVP, ((RmiID)(4013)));
		}
		
		public bool DenyPVP(HostID[] remotes, RmiContext rmiContext, string targetName, string senderName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4013));
			msg.Write(rmiID);
			Marshaler.Write(msg, targetName);
			Marshaler.Write(msg, senderName);
			return RmiSend(remotes, rmiContext, msg, RmiName_DenyPVP, ((RmiID)(4013)));
		}
		

		public bool FailedPVP(HostID remote, RmiContext rmiContext, string targetName, string senderName, int type) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4014));
			msg.Write(rmiID);
			Marshaler.Write(msg, targetName);
			Marshaler.Write(msg, senderName);
			Marshaler.Write(msg, type);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_FailedPVP, ((RmiID)(4014)));
		}
		
		public bool FailedPVP(HostID[] remotes, RmiContext rmiContext, string targetName, string senderName, int type) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4014));
			msg.Write(rmiID);
			Marshaler.Write(msg, targetName);
			Marshaler.Write(msg, senderName);
			Marshaler.Write(msg, type);
			return RmiSend(remotes, rmiContext, msg, RmiName_FailedPVP, ((RmiID)(4014)));
		}
		

		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
