/*
 * Builds and sends the party's peer-to-peer calls: the system handshake, stage control, object
 * state, player actions, projectiles and monsters. Each method makes a new Message, takes its
 * packet mode from the proxy's core, and writes the call's ID. It then writes each argument
 * through P2PMarshaler in parameter order and returns the result of RmiSend, which gets the
 * targets, the RMI context, and the call's name and ID. Every call has a one-host overload, which
 * wraps its target in a one-element array, and a many-host overload with an otherwise identical
 * body. Vector3 comes from Unity.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

namespace HSPartyC2C
{ 
	/// <summary>
	/// Call this to execute a RPC on the remote host
	/// </summary>
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// Each name constant is passed to RmiSend next to its call's ID, so a name must stay
		/// paired with its own ID in the methods below.
		/// </summary>
		private const string RmiName_SystemInfo = "SystemInfo";
		private const string RmiName_SystemReady = "SystemReady";
		private const string RmiName_SystemLoadComplete = "SystemLoadComplete";
		private const string RmiName_HeroCompleteRegisterInfo = "HeroCompleteRegisterInfo";
		private const string RmiName_StageCommand = "StageCommand";
		private const string RmiName_StageReadyWakeUp = "StageReadyWakeUp";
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
		private const string RmiName_PlayerInvokePassive = "PlayerInvokePassive";
		private const string RmiName_PlayerSpawnPet = "PlayerSpawnPet";
		private const string RmiName_ProjectileCreate = "ProjectileCreate";
		private const string RmiName_ProjectileTarget = "ProjectileTarget";
		private const string RmiName_MonsterSpawn = "MonsterSpawn";
		private const string RmiName_MonsterTarget = "MonsterTarget";
		private const string RmiName_MonsterTakeBuff = "MonsterTakeBuff";

		private const string RmiName_First = RmiName_SystemInfo;

		public Proxy() 
		{
		}

		/// <summary>
		/// Writes the P2PUserInfo and then the response flag after ID 4001; any reader has to take
		/// the info first.
		/// </summary>
		public bool SystemInfo(HostID remote, RmiContext rmiContext, P2PUserInfo info, bool response) 
		{
			Message __msg = new Message();
			// The mode is read from core on each call rather than once, so a later change in the
			// core's packet mode reaches the next message built here.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			// The ID appears twice in each method, once written into the body and once as
			// RmiSend's last argument. Both copies must equal Common.SystemInfo.
			RmiID __rmiID = ((RmiID)(4001));
			// In every method of this class the ID is the first value in the message, ahead of all
			// arguments.
			__msg.Write(__rmiID);
			// Every argument in this class is written through P2PMarshaler, not the Marshaler used
			// by the PVP proxy. Each argument type, including P2PUserInfo, Vector3, List<int> and
			// the two event classes, therefore needs a Write overload there.
			P2PMarshaler.Write(__msg, info);
			P2PMarshaler.Write(__msg, response);
			// Wrapping the one target in a new array lets the one-host form share the same RmiSend
			// path as the many-host form.
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemInfo, ((RmiID)(4001)));
		}
		
		/// <summary>
		/// Builds the same message as the one-host form and hands the whole remotes array to a
		/// single RmiSend call.
		/// </summary>
		public bool SystemInfo(HostID[] remotes, RmiContext rmiContext, P2PUserInfo info, bool response) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4001));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, info);
			P2PMarshaler.Write(__msg, response);
			// remotes is passed on as given; this method makes no check of its own for a null or
			// empty array.
			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemInfo, ((RmiID)(4001)));
		}
		

		/// <summary>
		/// Writes charSeq before ready. If these two writes are swapped, the reading side has to
		/// change with them, or it will take an int where a bool was written.
		/// </summary>
		public bool SystemReady(HostID remote, RmiContext rmiContext, int charSeq, bool ready) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4002));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, ready);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemReady, ((RmiID)(4002)));
		}
		
		public bool SystemReady(HostID[] remotes, RmiContext rmiContext, int charSeq, bool ready) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4002));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, ready);
			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemReady, ((RmiID)(4002)));
		}
		

		/// <summary>
		/// The payload is just charSeq, so the message is the ID 4003 followed by one int.
		/// </summary>
		public bool SystemLoadComplete(HostID remote, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4003));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemLoadComplete, ((RmiID)(4003)));
		}
		
		public bool SystemLoadComplete(HostID[] remotes, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4003));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemLoadComplete, ((RmiID)(4003)));
		}
		

		/// <summary>
		/// Takes no arguments, so the message holds only ID 4004 and the arrival of the call is the
		/// whole signal.
		/// </summary>
		public bool HeroCompleteRegisterInfo(HostID remote, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4004));
			// Nothing is written after the ID here, so the body is complete once the ID is in.
			__msg.Write(__rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroCompleteRegisterInfo, ((RmiID)(4004)));
		}
		
		public bool HeroCompleteRegisterInfo(HostID[] remotes, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4004));
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroCompleteRegisterInfo, ((RmiID)(4004)));
		}
		

		/// <summary>
		/// command and type are plain ints written in that order. Nothing here checks their range,
		/// so any int value is sent to the targets.
		/// </summary>
		public bool StageCommand(HostID remote, RmiContext rmiContext, int command, int type) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4005));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, command);
			P2PMarshaler.Write(__msg, type);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_StageCommand, ((RmiID)(4005)));
		}
		
		public bool StageCommand(HostID[] remotes, RmiContext rmiContext, int command, int type) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4005));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, command);
			P2PMarshaler.Write(__msg, type);
			return RmiSend(remotes, rmiContext, __msg, RmiName_StageCommand, ((RmiID)(4005)));
		}
		

		/// <summary>
		/// Like HeroCompleteRegisterInfo, this call carries only its ID, 4006, and no arguments.
		/// </summary>
		public bool StageReadyWakeUp(HostID remote, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4006));
			__msg.Write(__rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_StageReadyWakeUp, ((RmiID)(4006)));
		}
		
		public bool StageReadyWakeUp(HostID[] remotes, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4006));
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_StageReadyWakeUp, ((RmiID)(4006)));
		}
		

		/// <summary>
		/// Sends the object's uniqCode, then stateKey, then the position and direction vectors.
		/// ObjectPosition and ObjectDirection each send just one of these two vectors.
		/// </summary>
		public bool ObjectState(HostID remote, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4007));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, stateKey);
			// pos and dir are both Vector3, so swapping their order at one end would produce no
			// format mismatch, only swapped values.
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectState, ((RmiID)(4007)));
		}
		
		public bool ObjectState(HostID[] remotes, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4007));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, stateKey);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectState, ((RmiID)(4007)));
		}
		

		/// <summary>
		/// delta is written as a plain int, with no sign or range check here, after the uniqCode
		/// that names the object.
		/// </summary>
		public bool ObjectAddHp(HostID remote, RmiContext rmiContext, int uniqCode, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4008));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, delta);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectAddHp, ((RmiID)(4008)));
		}
		
		public bool ObjectAddHp(HostID[] remotes, RmiContext rmiContext, int uniqCode, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4008));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, delta);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectAddHp, ((RmiID)(4008)));
		}
		

		/// <summary>
		/// Sends the uniqCode first and then only the position, in contrast to ObjectState, which
		/// also sends stateKey and direction.
		/// </summary>
		public bool ObjectPosition(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 pos) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4009));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, pos);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectPosition, ((RmiID)(4009)));
		}
		
		public bool ObjectPosition(HostID[] remotes, RmiContext rmiContext, int uniqCode, Vector3 pos) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4009));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, pos);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectPosition, ((RmiID)(4009)));
		}
		

		/// <summary>
		/// Same layout as ObjectPosition, with the direction vector in place of the position.
		/// </summary>
		public bool ObjectDirection(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4010));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectDirection, ((RmiID)(4010)));
		}
		
		public bool ObjectDirection(HostID[] remotes, RmiContext rmiContext, int uniqCode, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4010));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, dir);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectDirection, ((RmiID)(4010)));
		}
		

		/// <summary>
		/// Unlike the other Object calls, this one writes no uniqCode. The payload is the float
		/// damage, the critical flag and the NetDamageEvent, in that order.
		/// </summary>
		public bool ObjectTakeDamage(HostID remote, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4011));
			__msg.Write(__rmiID);
			// damage is written as a float, whereas ObjectAddHp writes its delta as an int.
			P2PMarshaler.Write(__msg, damage);
			P2PMarshaler.Write(__msg, critical);
			P2PMarshaler.Write(__msg, netevt);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectTakeDamage, ((RmiID)(4011)));
		}
		
		public bool ObjectTakeDamage(HostID[] remotes, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4011));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, damage);
			P2PMarshaler.Write(__msg, critical);
			P2PMarshaler.Write(__msg, netevt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectTakeDamage, ((RmiID)(4011)));
		}
		

		/// <summary>
		/// Every Player call in this class begins its payload with charSeq, where the Object calls
		/// begin with uniqCode. Here the attack count follows, then position and direction.
		/// </summary>
		public bool PlayerAttack(HostID remote, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4012));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, atkCount);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerAttack, ((RmiID)(4012)));
		}
		
		public bool PlayerAttack(HostID[] remotes, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4012));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, atkCount);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerAttack, ((RmiID)(4012)));
		}
		

		/// <summary>
		/// etc is written last, after both vectors, so the layout is int, int, Vector3, Vector3,
		/// int.
		/// </summary>
		public bool PlayerSkill(HostID remote, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4013));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, skillCode);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			P2PMarshaler.Write(__msg, etc);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSkill, ((RmiID)(4013)));
		}
		
		public bool PlayerSkill(HostID[] remotes, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4013));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, skillCode);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			P2PMarshaler.Write(__msg, etc);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSkill, ((RmiID)(4013)));
		}
		

		/// <summary>
		/// Sends only charSeq and skillCode, without the position, direction and etc that
		/// PlayerSkill carries.
		/// </summary>
		public bool PlayerLinkedSkill(HostID remote, RmiContext rmiContext, int charSeq, int skillCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4014));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, skillCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerLinkedSkill, ((RmiID)(4014)));
		}
		
		public bool PlayerLinkedSkill(HostID[] remotes, RmiContext rmiContext, int charSeq, int skillCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4014));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, skillCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerLinkedSkill, ((RmiID)(4014)));
		}
		

		/// <summary>
		/// Has the same two-int shape as ObjectAddHp, but begins with charSeq instead of uniqCode.
		/// </summary>
		public bool PlayerAddMp(HostID remote, RmiContext rmiContext, int charSeq, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4015));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, delta);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerAddMp, ((RmiID)(4015)));
		}
		
		public bool PlayerAddMp(HostID[] remotes, RmiContext rmiContext, int charSeq, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4015));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, delta);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerAddMp, ((RmiID)(4015)));
		}
		

		/// <summary>
		/// All three values are ints, so the format gives no sign if type and level are taken in
		/// the wrong order; only the values would come out wrong.
		/// </summary>
		public bool PlayerLevelUp(HostID remote, RmiContext rmiContext, int charSeq, int type, int level) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4016));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, type);
			P2PMarshaler.Write(__msg, level);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerLevelUp, ((RmiID)(4016)));
		}
		
		public bool PlayerLevelUp(HostID[] remotes, RmiContext rmiContext, int charSeq, int type, int level) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4016));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, type);
			P2PMarshaler.Write(__msg, level);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerLevelUp, ((RmiID)(4016)));
		}
		

		/// <summary>
		/// The single float, value, sits between two ints: code before it and id after it.
		/// </summary>
		public bool PlayerBless(HostID remote, RmiContext rmiContext, int charSeq, int code, float value, int id) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4017));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, code);
			P2PMarshaler.Write(__msg, value);
			P2PMarshaler.Write(__msg, id);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerBless, ((RmiID)(4017)));
		}
		
		public bool PlayerBless(HostID[] remotes, RmiContext rmiContext, int charSeq, int code, float value, int id) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4017));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, code);
			P2PMarshaler.Write(__msg, value);
			P2PMarshaler.Write(__msg, id);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerBless, ((RmiID)(4017)));
		}
		

		/// <summary>
		/// Writes charSeq, then position, then direction, with no int between charSeq and the
		/// vectors as PlayerAttack has.
		/// </summary>
		public bool PlayerSmoothMove(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4018));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSmoothMove, ((RmiID)(4018)));
		}
		
		public bool PlayerSmoothMove(HostID[] remotes, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4018));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSmoothMove, ((RmiID)(4018)));
		}
		

		/// <summary>
		/// Carries only charSeq, the same payload as PlayerFever and SystemLoadComplete, so only
		/// the ID tells these three apart.
		/// </summary>
		public bool PlayerRunDash(HostID remote, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4019));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerRunDash, ((RmiID)(4019)));
		}
		
		public bool PlayerRunDash(HostID[] remotes, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4019));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerRunDash, ((RmiID)(4019)));
		}
		

		/// <summary>
		/// ID 4020 is all that separates this message from PlayerRunDash's 4019, because the bodies
		/// are otherwise the same.
		/// </summary>
		public bool PlayerFever(HostID remote, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4020));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerFever, ((RmiID)(4020)));
		}
		
		public bool PlayerFever(HostID[] remotes, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4020));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerFever, ((RmiID)(4020)));
		}
		

		/// <summary>
		/// This is the only call in the class with a list argument. uniqCodes goes through
		/// P2PMarshaler's List&lt;int&gt; overload after the three ints.
		/// </summary>
		public bool PlayerInvokePassive(HostID remote, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4021));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, key);
			P2PMarshaler.Write(__msg, code);
			// Because the list is written last, whatever reads the message finishes with it, after
			// charSeq, key and code.
			P2PMarshaler.Write(__msg, uniqCodes);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerInvokePassive, ((RmiID)(4021)));
		}
		
		public bool PlayerInvokePassive(HostID[] remotes, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4021));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, key);
			P2PMarshaler.Write(__msg, code);
			P2PMarshaler.Write(__msg, uniqCodes);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerInvokePassive, ((RmiID)(4021)));
		}
		

		/// <summary>
		/// The position sits between charSeq and the two ints petSeq and uniqCode, so a reader must
		/// follow this exact int, Vector3, int, int order.
		/// </summary>
		public bool PlayerSpawnPet(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4022));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, petSeq);
			P2PMarshaler.Write(__msg, uniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSpawnPet, ((RmiID)(4022)));
		}
		
		public bool PlayerSpawnPet(HostID[] remotes, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4022));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, charSeq);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, petSeq);
			P2PMarshaler.Write(__msg, uniqCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSpawnPet, ((RmiID)(4022)));
		}
		

		/// <summary>
		/// Three ints: the owner's uniqCode, an index, and projUniqCode, the same parameter name
		/// that ProjectileTarget writes first.
		/// </summary>
		public bool ProjectileCreate(HostID remote, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4023));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, ownerUniqCode);
			P2PMarshaler.Write(__msg, index);
			P2PMarshaler.Write(__msg, projUniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ProjectileCreate, ((RmiID)(4023)));
		}
		
		public bool ProjectileCreate(HostID[] remotes, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4023));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, ownerUniqCode);
			P2PMarshaler.Write(__msg, index);
			P2PMarshaler.Write(__msg, projUniqCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ProjectileCreate, ((RmiID)(4023)));
		}
		

		/// <summary>
		/// Two ints, the projectile first and the target second; MonsterTarget uses the same shape.
		/// </summary>
		public bool ProjectileTarget(HostID remote, RmiContext rmiContext, int projUniqCode, int targetUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4024));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, projUniqCode);
			P2PMarshaler.Write(__msg, targetUniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ProjectileTarget, ((RmiID)(4024)));
		}
		
		public bool ProjectileTarget(HostID[] remotes, RmiContext rmiContext, int projUniqCode, int targetUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4024));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, projUniqCode);
			P2PMarshaler.Write(__msg, targetUniqCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ProjectileTarget, ((RmiID)(4024)));
		}
		

		/// <summary>
		/// This is the longest payload in the class, with six values: two ints, two vectors, a bool
		/// and a final int.
		/// </summary>
		public bool MonsterSpawn(HostID remote, RmiContext rmiContext, int objectCode, int uniqCode, Vector3 pos, Vector3 dir, bool isMinion, int defaultBuffCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4025));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, objectCode);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			// isMinion is the only bool among the six values, and defaultBuffCode follows it as
			// the last field.
			P2PMarshaler.Write(__msg, isMinion);
			P2PMarshaler.Write(__msg, defaultBuffCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_MonsterSpawn, ((RmiID)(4025)));
		}
		
		public bool MonsterSpawn(HostID[] remotes, RmiContext rmiContext, int objectCode, int uniqCode, Vector3 pos, Vector3 dir, bool isMinion, int defaultBuffCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4025));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, objectCode);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, pos);
			P2PMarshaler.Write(__msg, dir);
			P2PMarshaler.Write(__msg, isMinion);
			P2PMarshaler.Write(__msg, defaultBuffCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterSpawn, ((RmiID)(4025)));
		}
		

		/// <summary>
		/// Same two-int shape as ProjectileTarget, with the monster's uniqCode first and the
		/// target's after it.
		/// </summary>
		public bool MonsterTarget(HostID remote, RmiContext rmiContext, int uniqCode, int targetUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4026));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, targetUniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_MonsterTarget, ((RmiID)(4026)));
		}
		
		public bool MonsterTarget(HostID[] remotes, RmiContext rmiContext, int uniqCode, int targetUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4026));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, uniqCode);
			P2PMarshaler.Write(__msg, targetUniqCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterTarget, ((RmiID)(4026)));
		}
		

		/// <summary>
		/// The whole payload is one NetBuffEvent, written through P2PMarshaler's overload for that
		/// type.
		/// </summary>
		public bool MonsterTakeBuff(HostID remote, RmiContext rmiContext, NetBuffEvent netevt) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4027));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, netevt);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_MonsterTakeBuff, ((RmiID)(4027)));
		}
		
		public bool MonsterTakeBuff(HostID[] remotes, RmiContext rmiContext, NetBuffEvent netevt) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4027));
			__msg.Write(__rmiID);
			P2PMarshaler.Write(__msg, netevt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterTakeBuff, ((RmiID)(4027)));
		}
		

		/// <summary>
		/// Returns the static Common.RmiIDList array itself. That array must hold every ID from
		/// 4001 to 4027 that the methods above send.
		/// </summary>
		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
