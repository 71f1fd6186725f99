using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

namespace HSPVPC2C
{ 
	/// <summary>
	/// Call this to execute a RPC on the remote host
	/// </summary>
	internal class Proxy : RmiProxy
	{
		private const string RmiName_SystemInfo = "SystemInfo";
		private const string RmiName_SystemLoadingComplete = "SystemLoadingComplete";
		private const string RmiName_SystemStart = "SystemStart";
		private const string RmiName_SystemQuit = "SystemQuit";
		private const string RmiName_HeroCompleteRegisterInfo = "HeroCompleteRegisterInfo";
		private const string RmiName_HeroReadySkills = "HeroReadySkills";
		private const string RmiName_HeroCompleteReadySkills = "HeroCompleteReadySkills";
		private const string RmiName_HeroCompletePuppet = "HeroCompletePuppet";
		private const string RmiName_HeroEatBuff = "HeroEatBuff";
		private const string RmiName_SpawnBuff = "SpawnBuff";
		private const string RmiName_RemoteSetBuff = "RemoteSetBuff";
		private const string RmiName_DeleteBuff = "DeleteBuff";
		private const string RmiName_ObjectState = "ObjectState";
		private const string RmiName_ObjectAddHp = "ObjectAddHp";
		private const string RmiName_ObjectPosition = "ObjectPosition";
		private const string RmiName_ObjectDirection = "ObjectDirection";
		private const string RmiName_ObjectTakeDamage = "ObjectTakeDamage";
		private const string RmiName_PlayerAttack = "PlayerAttack";
		private const string RmiName_PlayerSkill = "PlayerSkill";
		private const string RmiName_PlayerLinkedSkill = "PlayerLinkedSkill";
		private const string RmiName_PlayerAddMp = "PlayerAddMp";
		private const string RmiName_PlayerLevelUp = "PlayerLevelUp";
		private const string RmiName_PlayerBless = "PlayerBless";
		private const string RmiName_PlayerSmoothMove = "PlayerSmoothMove";
		private const string RmiName_PlayerRunDash = "PlayerRunDash";
		private const string RmiName_PlayerFever = "PlayerFever";
		private const string RmiName_PlayerFury = "PlayerFury";
		private const string RmiName_PlayerInvokePassive = "PlayerInvokePassive";
		private const string RmiName_PlayerSpawnPet = "PlayerSpawnPet";
		private const string RmiName_ProjectileCreate = "ProjectileCreate";
		private const string RmiName_ProjectileTarget = "ProjectileTarget";

		private const string RmiName_First = RmiName_SystemInfo;

		public Proxy() 
		{
		}

		public bool SystemInfo(HostID remote, RmiContext rmiContext, PVPNetManager.PVPUserInfo info, bool response) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4001));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, info);
			PVPMarshaler.Write(msg, response);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_SystemInfo, ((RmiID)(4001)));
		}
		
		public bool SystemInfo(HostID[] remotes, RmiContext rmiContext, PVPNetManager.PVPUserInfo info, bool response) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4001));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, info);
			PVPMarshaler.Write(msg, response);
			return RmiSend(remotes, rmiContext, msg, RmiName_SystemInfo, ((RmiID)(4001)));
		}
		

		public bool SystemLoadingComplete(HostID remote, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4002));
			msg.Write(rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_SystemLoadingComplete, ((RmiID)(4002)));
		}
		
		public bool SystemLoadingComplete(HostID[] remotes, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4002));
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_SystemLoadingComplete, ((RmiID)(4002)));
		}
		

		public bool SystemStart(HostID remote, RmiContext rmiContext, long serverTimeMs) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4003));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, serverTimeMs);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_SystemStart, ((RmiID)(4003)));
		}
		
		public bool SystemStart(HostID[] remotes, RmiContext rmiContext, long serverTimeMs) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4003));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, serverTimeMs);
			return RmiSend(remotes, rmiContext, msg, RmiName_SystemStart, ((RmiID)(4003)));
		}
		

		public bool SystemQuit(HostID remote, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4004));
			msg.Write(rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_SystemQuit, ((RmiID)(4004)));
		}
		
		public bool SystemQuit(HostID[] remotes, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4004));
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_SystemQuit, ((RmiID)(4004)));
		}
		

		public bool HeroCompleteRegisterInfo(HostID remote, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4005));
			msg.Write(rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroCompleteRegisterInfo, ((RmiID)(4005)));
		}
		
		public bool HeroCompleteRegisterInfo(HostID[] remotes, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4005));
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroCompleteRegisterInfo, ((RmiID)(4005)));
		}
		

		public bool HeroReadySkills(HostID remote, RmiContext rmiContext, List<int> skillCodes) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4006));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, skillCodes);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroReadySkills, ((RmiID)(4006)));
		}
		
		public bool HeroReadySkills(HostID[] remotes, RmiContext rmiContext, List<int> skillCodes) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4006));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, skillCodes);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroReadySkills, ((RmiID)(4006)));
		}
		

		public bool HeroCompleteReadySkills(HostID remote, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4007));
			msg.Write(rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroCompleteReadySkills, ((RmiID)(4007)));
		}
		
		public bool HeroCompleteReadySkills(HostID[] remotes, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4007));
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroCompleteReadySkills, ((RmiID)(4007)));
		}
		

		public bool HeroCompletePuppet(HostID remote, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4008));
			msg.Write(rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroCompletePuppet, ((RmiID)(4008)));
		}
		
		public bool HeroCompletePuppet(HostID[] remotes, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4008));
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroCompletePuppet, ((RmiID)(4008)));
		}
		

		public bool HeroEatBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4009));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, objCode);
			PVPMarshaler.Write(msg, buffCode);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_HeroEatBuff, ((RmiID)(4009)));
		}
		
		public bool HeroEatBuff(HostID[] remotes, RmiContext rmiContext, int objCode, int buffCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4009));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, objCode);
			PVPMarshaler.Write(msg, buffCode);
			return RmiSend(remotes, rmiContext, msg, RmiName_HeroEatBuff, ((RmiID)(4009)));
		}
		

		public bool SpawnBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode, Vector3 position) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4010));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, objCode);
			PVPMarshaler.Write(msg, buffCode);
			PVPMarshaler.Write(msg, position);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_SpawnBuff, ((RmiID)(4010)));
		}
		
		public bool SpawnBuff(HostID[] remotes, RmiContext rmiContext, int objCode, int buffCode, Vector3 position) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4010));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, objCode);
			PVPMarshaler.Write(msg, buffCode);
			PVPMarshaler.Write(msg, position);
			return RmiSend(remotes, rmiContext, msg, RmiName_SpawnBuff, ((RmiID)(4010)));
		}
		

		public bool RemoteSetBuff(HostID remote, RmiContext rmiContext, BuffEvent buff) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4011));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, buff);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RemoteSetBuff, ((RmiID)(4011)));
		}
		
		public bool RemoteSetBuff(HostID[] remotes, RmiContext rmiContext, BuffEvent buff) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4011));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, buff);
			return RmiSend(remotes, rmiContext, msg, RmiName_RemoteSetBuff, ((RmiID)(4011)));
		}
		

		public bool DeleteBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4012));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, objCode);
			PVPMarshaler.Write(msg, buffCode);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_DeleteBuff, ((RmiID)(4012)));
		}
		
		public bool DeleteBuff(HostID[] remotes, RmiContext rmiContext, int objCode, int buffCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4012));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, objCode);
			PVPMarshaler.Write(msg, buffCode);
			return RmiSend(remotes, rmiContext, msg, RmiName_DeleteBuff, ((RmiID)(4012)));
		}
		

		public bool ObjectState(HostID remote, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4013));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, uniqCode);
			PVPMarshaler.Write(msg, stateKey);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_ObjectState, ((RmiID)(4013)));
		}
		
		public bool ObjectState(HostID[] remotes, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4013));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, uniqCode);
			PVPMarshaler.Write(msg, stateKey);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, dir);
			return RmiSend(remotes, rmiContext, msg, RmiName_ObjectState, ((RmiID)(4013)));
		}
		

		public bool ObjectAddHp(HostID remote, RmiContext rmiContext, int uniqCode, int delta) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4014));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, uniqCode);
			PVPMarshaler.Write(msg, delta);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_ObjectAddHp, ((RmiID)(4014)));
		}
		
		public bool ObjectAddHp(HostID[] remotes, RmiContext rmiContext, int uniqCode, int delta) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4014));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, uniqCode);
			PVPMarshaler.Write(msg, delta);
			return RmiSend(remotes, rmiContext, msg, RmiName_ObjectAddHp, ((RmiID)(4014)));
		}
		

		public bool ObjectPosition(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 pos) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4015));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, uniqCode);
			PVPMarshaler.Write(msg, pos);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_ObjectPosition, ((RmiID)(4015)));
		}
		
		public bool ObjectPosition(HostID[] remotes, RmiContext rmiContext, int uniqCode, Vector3 pos) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4015));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, uniqCode);
			PVPMarshaler.Write(msg, pos);
			return RmiSend(remotes, rmiContext, msg, RmiName_ObjectPosition, ((RmiID)(4015)));
		}
		

		public bool ObjectDirection(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 dir) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4016));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, uniqCode);
			PVPMarshaler.Write(msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_ObjectDirection, ((RmiID)(4016)));
		}
		
		public bool ObjectDirection(HostID[] remotes, RmiContext rmiContext, int uniqCode, Vector3 dir) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4016));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, uniqCode);
			PVPMarshaler.Write(msg, dir);
			return RmiSend(remotes, rmiContext, msg, RmiName_ObjectDirection, ((RmiID)(4016)));
		}
		

		public bool ObjectTakeDamage(HostID remote, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4017));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, damage);
			PVPMarshaler.Write(msg, critical);
			PVPMarshaler.Write(msg, netevt);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_ObjectTakeDamage, ((RmiID)(4017)));
		}
		
		public bool ObjectTakeDamage(HostID[] remotes, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4017));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, damage);
			PVPMarshaler.Write(msg, critical);
			PVPMarshaler.Write(msg, netevt);
			return RmiSend(remotes, rmiContext, msg, RmiName_ObjectTakeDamage, ((RmiID)(4017)));
		}
		

		public bool PlayerAttack(HostID remote, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4018));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, atkCount);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerAttack, ((RmiID)(4018)));
		}
		
		public bool PlayerAttack(HostID[] remotes, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4018));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, atkCount);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, dir);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerAttack, ((RmiID)(4018)));
		}
		

		public bool PlayerSkill(HostID remote, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4019));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, skillCode);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, dir);
			PVPMarshaler.Write(msg, etc);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerSkill, ((RmiID)(4019)));
		}
		
		public bool PlayerSkill(HostID[] remotes, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4019));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, skillCode);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, dir);
			PVPMarshaler.Write(msg, etc);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerSkill, ((RmiID)(4019)));
		}
		

		public bool PlayerLinkedSkill(HostID remote, RmiContext rmiContext, int charSeq, int skillCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4020));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, skillCode);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerLinkedSkill, ((RmiID)(4020)));
		}
		
		public bool PlayerLinkedSkill(HostID[] remotes, RmiContext rmiContext, int charSeq, int skillCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4020));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, skillCode);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerLinkedSkill, ((RmiID)(4020)));
		}
		

		public bool PlayerAddMp(HostID remote, RmiContext rmiContext, int charSeq, int delta) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4021));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, delta);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerAddMp, ((RmiID)(4021)));
		}
		
		public bool PlayerAddMp(HostID[] remotes, RmiContext rmiContext, int charSeq, int delta) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4021));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, delta);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerAddMp, ((RmiID)(4021)));
		}
		

		public bool PlayerLevelUp(HostID remote, RmiContext rmiContext, int charSeq, int type, int level) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4022));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, type);
			PVPMarshaler.Write(msg, level);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerLevelUp, ((RmiID)(4022)));
		}
		
		public bool PlayerLevelUp(HostID[] remotes, RmiContext rmiContext, int charSeq, int type, int level) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4022));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, type);
			PVPMarshaler.Write(msg, level);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerLevelUp, ((RmiID)(4022)));
		}
		

		public bool PlayerBless(HostID remote, RmiContext rmiContext, int charSeq, int code, float value, int id) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4023));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, code);
			PVPMarshaler.Write(msg, value);
			PVPMarshaler.Write(msg, id);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerBless, ((RmiID)(4023)));
		}
		
		public bool PlayerBless(HostID[] remotes, RmiContext rmiContext, int charSeq, int code, float value, int id) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4023));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, code);
			PVPMarshaler.Write(msg, value);
			PVPMarshaler.Write(msg, id);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerBless, ((RmiID)(4023)));
		}
		

		public bool PlayerSmoothMove(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4024));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerSmoothMove, ((RmiID)(4024)));
		}
		
		public bool PlayerSmoothMove(HostID[] remotes, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4024));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, dir);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerSmoothMove, ((RmiID)(4024)));
		}
		

		public bool PlayerRunDash(HostID remote, RmiContext rmiContext, int charSeq) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4025));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerRunDash, ((RmiID)(4025)));
		}
		
		public bool PlayerRunDash(HostID[] remotes, RmiContext rmiContext, int charSeq) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4025));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerRunDash, ((RmiID)(4025)));
		}
		

		public bool PlayerFever(HostID remote, RmiContext rmiContext, int charSeq) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4026));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerFever, ((RmiID)(4026)));
		}
		
		public bool PlayerFever(HostID[] remotes, RmiContext rmiContext, int charSeq) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4026));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerFever, ((RmiID)(4026)));
		}
		

		public bool PlayerFury(HostID remote, RmiContext rmiContext, int charSeq, float furyVal) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4027));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, furyVal);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerFury, ((RmiID)(4027)));
		}
		
		public bool PlayerFury(HostID[] remotes, RmiContext rmiContext, int charSeq, float furyVal) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4027));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, furyVal);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerFury, ((RmiID)(4027)));
		}
		

		public bool PlayerInvokePassive(HostID remote, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4028));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, key);
			PVPMarshaler.Write(msg, code);
			PVPMarshaler.Write(msg, uniqCodes);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerInvokePassive, ((RmiID)(4028)));
		}
		
		public bool PlayerInvokePassive(HostID[] remotes, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4028));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, key);
			PVPMarshaler.Write(msg, code);
			PVPMarshaler.Write(msg, uniqCodes);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerInvokePassive, ((RmiID)(4028)));
		}
		

		public bool PlayerSpawnPet(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4029));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, petSeq);
			PVPMarshaler.Write(msg, uniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_PlayerSpawnPet, ((RmiID)(4029)));
		}
		
		public bool PlayerSpawnPet(HostID[] remotes, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4029));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, charSeq);
			PVPMarshaler.Write(msg, pos);
			PVPMarshaler.Write(msg, petSeq);
			PVPMarshaler.Write(msg, uniqCode);
			return RmiSend(remotes, rmiContext, msg, RmiName_PlayerSpawnPet, ((RmiID)(4029)));
		}
		

		public bool ProjectileCreate(HostID remote, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4030));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, ownerUniqCode);
			PVPMarshaler.Write(msg, index);
			PVPMarshaler.Write(msg, projUniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_ProjectileCreate, ((RmiID)(4030)));
		}
		
		public bool ProjectileCreate(HostID[] remotes, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4030));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, ownerUniqCode);
			PVPMarshaler.Write(msg, index);
			PVPMarshaler.Write(msg, projUniqCode);
			return RmiSend(remotes, rmiContext, msg, RmiName_ProjectileCreate, ((RmiID)(4030)));
		}
		

		public bool ProjectileTarget(HostID remote, RmiContext rmiContext, int projUniqCode, int targetUniqCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4031));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, projUniqCode);
			PVPMarshaler.Write(msg, targetUniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_ProjectileTarget, ((RmiID)(4031)));
		}
		
		public bool ProjectileTarget(HostID[] remotes, RmiContext rmiContext, int projUniqCode, int targetUniqCode) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(4031));
			msg.Write(rmiID);
			PVPMarshaler.Write(msg, projUniqCode);
			PVPMarshaler.Write(msg, targetUniqCode);
			return RmiSend(remotes, rmiContext, msg, RmiName_ProjectileTarget, ((RmiID)(4031)));
		}
		

		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
