/*
 * Sends the PVP peer-to-peer calls: each public method packs its arguments into a ProudNet Message
 * and passes it to RmiSend, inherited from RmiProxy, tagged with a fixed RmiID between 4001 and
 * 4031 and the matching name constant. Every call comes as a pair of overloads. One takes a single
 * HostID and wraps it in a one-element array; the other takes a HostID array directly, so both
 * reach the same send path. The message body is always the RmiID first, then the arguments in
 * parameter order, each written through PVPMarshaler, and the receiving side has to read them back
 * in that same order. Each method reads the inherited core field to get the packet mode, so core
 * must be set before any call.
 */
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
		/// <summary>
		/// Names passed to RmiSend next to each numeric ID. The message body built below carries
		/// only the numeric ID, not these strings.
		/// </summary>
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

		/// <summary>
		/// Alias for the name of the call with the lowest ID in this set, 4001.
		/// </summary>
		private const string RmiName_First = RmiName_SystemInfo;

		/// <summary>
		/// Holds no state of its own; everything a send needs comes from the inherited core and the
		/// call's arguments.
		/// </summary>
		public Proxy() 
		{
		}

		/// <summary>
		/// Message 4001 carries a PVPUserInfo and then a bool. The body is the ID, then info, then
		/// response, so a receiver reads info before the flag.
		/// </summary>
		public bool SystemInfo(HostID remote, RmiContext rmiContext, PVPNetManager.PVPUserInfo info, bool response) 
		{
			Message __msg = new Message();
			// Copies the core's packet mode onto each new message when it is built. A mode change
			// on the core therefore applies from the next call onward.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			// The ID is fixed per call and written before any argument so the receiver can pick
			// the handler first. The same number is passed again to RmiSend, so both uses have to
			// change together.
			RmiID __rmiID = ((RmiID)(4001));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, info);
			PVPMarshaler.Write(__msg, response);
			// Wrapping the single target in a one-element array lets single and group sends share
			// RmiSend. The bool returned is RmiSend's result, passed on unchanged.
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemInfo, ((RmiID)(4001)));
		}
		
		/// <summary>
		/// Same body as the single-host form. The message is built once and handed to RmiSend
		/// together with every HostID in remotes.
		/// </summary>
		public bool SystemInfo(HostID[] remotes, RmiContext rmiContext, PVPNetManager.PVPUserInfo info, bool response) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4001));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, info);
			PVPMarshaler.Write(__msg, response);
			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemInfo, ((RmiID)(4001)));
		}
		

		/// <summary>
		/// Message 4002 has no arguments, so its body is the RmiID alone.
		/// </summary>
		public bool SystemLoadingComplete(HostID remote, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4002));
			__msg.Write(__rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemLoadingComplete, ((RmiID)(4002)));
		}
		
		public bool SystemLoadingComplete(HostID[] remotes, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4002));
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemLoadingComplete, ((RmiID)(4002)));
		}
		

		/// <summary>
		/// Message 4003 writes one long after the ID. As a long, serverTimeMs can go past the int
		/// limit of 2,147,483,647 ms, which is about 24.8 days.
		/// </summary>
		public bool SystemStart(HostID remote, RmiContext rmiContext, long serverTimeMs) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4003));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, serverTimeMs);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemStart, ((RmiID)(4003)));
		}
		
		/// <summary>
		/// The group form writes the same single timestamp value for every target in remotes.
		/// </summary>
		public bool SystemStart(HostID[] remotes, RmiContext rmiContext, long serverTimeMs) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4003));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, serverTimeMs);
			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemStart, ((RmiID)(4003)));
		}
		

		/// <summary>
		/// Message 4004 has no arguments, so it is ID-only like 4002.
		/// </summary>
		public bool SystemQuit(HostID remote, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4004));
			__msg.Write(__rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemQuit, ((RmiID)(4004)));
		}
		
		public bool SystemQuit(HostID[] remotes, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4004));
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemQuit, ((RmiID)(4004)));
		}
		

		/// <summary>
		/// Message 4005 is also ID-only; only the number distinguishes it from 4002, 4004, 4007 and
		/// 4008.
		/// </summary>
		public bool HeroCompleteRegisterInfo(HostID remote, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4005));
			__msg.Write(__rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroCompleteRegisterInfo, ((RmiID)(4005)));
		}
		
		public bool HeroCompleteRegisterInfo(HostID[] remotes, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4005));
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroCompleteRegisterInfo, ((RmiID)(4005)));
		}
		

		/// <summary>
		/// Message 4006 writes the whole List&lt;int&gt; with a single PVPMarshaler.Write call. How
		/// the count and elements are laid out, and what happens for an empty or null list, is
		/// decided there.
		/// </summary>
		public bool HeroReadySkills(HostID remote, RmiContext rmiContext, List<int> skillCodes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4006));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, skillCodes);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroReadySkills, ((RmiID)(4006)));
		}
		
		public bool HeroReadySkills(HostID[] remotes, RmiContext rmiContext, List<int> skillCodes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4006));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, skillCodes);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroReadySkills, ((RmiID)(4006)));
		}
		

		/// <summary>
		/// Message 4007 is ID-only.
		/// </summary>
		public bool HeroCompleteReadySkills(HostID remote, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4007));
			__msg.Write(__rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroCompleteReadySkills, ((RmiID)(4007)));
		}
		
		public bool HeroCompleteReadySkills(HostID[] remotes, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4007));
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroCompleteReadySkills, ((RmiID)(4007)));
		}
		

		/// <summary>
		/// Message 4008 is ID-only.
		/// </summary>
		public bool HeroCompletePuppet(HostID remote, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4008));
			__msg.Write(__rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroCompletePuppet, ((RmiID)(4008)));
		}
		
		public bool HeroCompletePuppet(HostID[] remotes, RmiContext rmiContext) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4008));
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroCompletePuppet, ((RmiID)(4008)));
		}
		

		/// <summary>
		/// Message 4009 writes objCode and then buffCode. DeleteBuff (4012) has exactly the same
		/// two-int layout, so only the RmiID tells the two apart.
		/// </summary>
		public bool HeroEatBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4009));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, objCode);
			PVPMarshaler.Write(__msg, buffCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroEatBuff, ((RmiID)(4009)));
		}
		
		public bool HeroEatBuff(HostID[] remotes, RmiContext rmiContext, int objCode, int buffCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4009));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, objCode);
			PVPMarshaler.Write(__msg, buffCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroEatBuff, ((RmiID)(4009)));
		}
		

		/// <summary>
		/// Message 4010 has the same two ints as 4009 followed by a Vector3 position. For example,
		/// SpawnBuff(h, ctx, 3, 9, p) writes 4010, 3, 9, p in that order.
		/// </summary>
		public bool SpawnBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode, Vector3 position) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4010));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, objCode);
			PVPMarshaler.Write(__msg, buffCode);
			PVPMarshaler.Write(__msg, position);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SpawnBuff, ((RmiID)(4010)));
		}
		
		public bool SpawnBuff(HostID[] remotes, RmiContext rmiContext, int objCode, int buffCode, Vector3 position) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4010));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, objCode);
			PVPMarshaler.Write(__msg, buffCode);
			PVPMarshaler.Write(__msg, position);
			return RmiSend(remotes, rmiContext, __msg, RmiName_SpawnBuff, ((RmiID)(4010)));
		}
		

		/// <summary>
		/// Message 4011 writes a whole BuffEvent through PVPMarshaler. Its field layout is whatever
		/// that marshaler writes for the type.
		/// </summary>
		public bool RemoteSetBuff(HostID remote, RmiContext rmiContext, BuffEvent buff) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4011));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, buff);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_RemoteSetBuff, ((RmiID)(4011)));
		}
		
		public bool RemoteSetBuff(HostID[] remotes, RmiContext rmiContext, BuffEvent buff) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4011));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, buff);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RemoteSetBuff, ((RmiID)(4011)));
		}
		

		/// <summary>
		/// Message 4012 writes objCode and then buffCode, mirroring 4009 under a different ID.
		/// </summary>
		public bool DeleteBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4012));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, objCode);
			PVPMarshaler.Write(__msg, buffCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_DeleteBuff, ((RmiID)(4012)));
		}
		
		public bool DeleteBuff(HostID[] remotes, RmiContext rmiContext, int objCode, int buffCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4012));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, objCode);
			PVPMarshaler.Write(__msg, buffCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_DeleteBuff, ((RmiID)(4012)));
		}
		

		/// <summary>
		/// Message 4013 writes uniqCode, stateKey, pos and then dir. For example, ObjectState(h,
		/// ctx, 7, 2, p, d) produces the body 4013, 7, 2, p, d.
		/// </summary>
		public bool ObjectState(HostID remote, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4013));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, uniqCode);
			PVPMarshaler.Write(__msg, stateKey);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectState, ((RmiID)(4013)));
		}
		
		public bool ObjectState(HostID[] remotes, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4013));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, uniqCode);
			PVPMarshaler.Write(__msg, stateKey);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, dir);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectState, ((RmiID)(4013)));
		}
		

		/// <summary>
		/// Message 4014 writes uniqCode and then delta. delta is a signed int written as given, so
		/// one call can carry a gain or a loss.
		/// </summary>
		public bool ObjectAddHp(HostID remote, RmiContext rmiContext, int uniqCode, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4014));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, uniqCode);
			PVPMarshaler.Write(__msg, delta);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectAddHp, ((RmiID)(4014)));
		}
		
		public bool ObjectAddHp(HostID[] remotes, RmiContext rmiContext, int uniqCode, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4014));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, uniqCode);
			PVPMarshaler.Write(__msg, delta);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectAddHp, ((RmiID)(4014)));
		}
		

		/// <summary>
		/// Message 4015 writes uniqCode and then a Vector3 position.
		/// </summary>
		public bool ObjectPosition(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 pos) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4015));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, uniqCode);
			PVPMarshaler.Write(__msg, pos);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectPosition, ((RmiID)(4015)));
		}
		
		public bool ObjectPosition(HostID[] remotes, RmiContext rmiContext, int uniqCode, Vector3 pos) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4015));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, uniqCode);
			PVPMarshaler.Write(__msg, pos);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectPosition, ((RmiID)(4015)));
		}
		

		/// <summary>
		/// Message 4016 has the same int-then-Vector3 shape as 4015. Only the ID marks the vector
		/// as a direction rather than a position.
		/// </summary>
		public bool ObjectDirection(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4016));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, uniqCode);
			PVPMarshaler.Write(__msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectDirection, ((RmiID)(4016)));
		}
		
		public bool ObjectDirection(HostID[] remotes, RmiContext rmiContext, int uniqCode, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4016));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, uniqCode);
			PVPMarshaler.Write(__msg, dir);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectDirection, ((RmiID)(4016)));
		}
		

		/// <summary>
		/// Message 4017 writes a float damage, a bool critical and then a NetDamageEvent. Unlike
		/// the other Object calls, no separate uniqCode is written.
		/// </summary>
		public bool ObjectTakeDamage(HostID remote, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4017));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, damage);
			PVPMarshaler.Write(__msg, critical);
			PVPMarshaler.Write(__msg, netevt);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectTakeDamage, ((RmiID)(4017)));
		}
		
		public bool ObjectTakeDamage(HostID[] remotes, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4017));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, damage);
			PVPMarshaler.Write(__msg, critical);
			PVPMarshaler.Write(__msg, netevt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectTakeDamage, ((RmiID)(4017)));
		}
		

		/// <summary>
		/// Message 4018 writes charSeq, atkCount, pos and then dir: two ints followed by two
		/// Vector3 values.
		/// </summary>
		public bool PlayerAttack(HostID remote, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4018));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, atkCount);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerAttack, ((RmiID)(4018)));
		}
		
		public bool PlayerAttack(HostID[] remotes, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4018));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, atkCount);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, dir);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerAttack, ((RmiID)(4018)));
		}
		

		/// <summary>
		/// Message 4019 writes five fields: charSeq, skillCode, pos, dir, and finally the int etc
		/// after the vectors.
		/// </summary>
		public bool PlayerSkill(HostID remote, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4019));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, skillCode);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, dir);
			PVPMarshaler.Write(__msg, etc);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSkill, ((RmiID)(4019)));
		}
		
		public bool PlayerSkill(HostID[] remotes, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4019));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, skillCode);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, dir);
			PVPMarshaler.Write(__msg, etc);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSkill, ((RmiID)(4019)));
		}
		

		/// <summary>
		/// Message 4020 writes charSeq and then skillCode, two ints with no position or direction.
		/// </summary>
		public bool PlayerLinkedSkill(HostID remote, RmiContext rmiContext, int charSeq, int skillCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4020));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, skillCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerLinkedSkill, ((RmiID)(4020)));
		}
		
		public bool PlayerLinkedSkill(HostID[] remotes, RmiContext rmiContext, int charSeq, int skillCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4020));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, skillCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerLinkedSkill, ((RmiID)(4020)));
		}
		

		/// <summary>
		/// Message 4021 has the same two-int shape as 4014 but is keyed by charSeq instead of
		/// uniqCode. delta is written signed, as given.
		/// </summary>
		public bool PlayerAddMp(HostID remote, RmiContext rmiContext, int charSeq, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4021));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, delta);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerAddMp, ((RmiID)(4021)));
		}
		
		public bool PlayerAddMp(HostID[] remotes, RmiContext rmiContext, int charSeq, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4021));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, delta);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerAddMp, ((RmiID)(4021)));
		}
		

		/// <summary>
		/// Message 4022 writes charSeq, type and then level, three ints in that order.
		/// </summary>
		public bool PlayerLevelUp(HostID remote, RmiContext rmiContext, int charSeq, int type, int level) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4022));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, type);
			PVPMarshaler.Write(__msg, level);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerLevelUp, ((RmiID)(4022)));
		}
		
		public bool PlayerLevelUp(HostID[] remotes, RmiContext rmiContext, int charSeq, int type, int level) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4022));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, type);
			PVPMarshaler.Write(__msg, level);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerLevelUp, ((RmiID)(4022)));
		}
		

		/// <summary>
		/// Message 4023 mixes types in the order int, int, float, int (charSeq, code, value, id). A
		/// reader has to take the float third.
		/// </summary>
		public bool PlayerBless(HostID remote, RmiContext rmiContext, int charSeq, int code, float value, int id) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4023));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, code);
			PVPMarshaler.Write(__msg, value);
			PVPMarshaler.Write(__msg, id);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerBless, ((RmiID)(4023)));
		}
		
		public bool PlayerBless(HostID[] remotes, RmiContext rmiContext, int charSeq, int code, float value, int id) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4023));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, code);
			PVPMarshaler.Write(__msg, value);
			PVPMarshaler.Write(__msg, id);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerBless, ((RmiID)(4023)));
		}
		

		/// <summary>
		/// Message 4024 writes charSeq, pos and then dir. That is PlayerAttack's layout without
		/// atkCount.
		/// </summary>
		public bool PlayerSmoothMove(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4024));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, dir);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSmoothMove, ((RmiID)(4024)));
		}
		
		public bool PlayerSmoothMove(HostID[] remotes, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4024));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, dir);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSmoothMove, ((RmiID)(4024)));
		}
		

		/// <summary>
		/// Message 4025 writes only charSeq after the ID.
		/// </summary>
		public bool PlayerRunDash(HostID remote, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4025));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerRunDash, ((RmiID)(4025)));
		}
		
		public bool PlayerRunDash(HostID[] remotes, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4025));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerRunDash, ((RmiID)(4025)));
		}
		

		/// <summary>
		/// Message 4026 has the same single-int layout as 4025; only the ID differs.
		/// </summary>
		public bool PlayerFever(HostID remote, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4026));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerFever, ((RmiID)(4026)));
		}
		
		public bool PlayerFever(HostID[] remotes, RmiContext rmiContext, int charSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4026));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerFever, ((RmiID)(4026)));
		}
		

		/// <summary>
		/// Message 4027 writes charSeq and then the float furyVal.
		/// </summary>
		public bool PlayerFury(HostID remote, RmiContext rmiContext, int charSeq, float furyVal) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4027));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, furyVal);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerFury, ((RmiID)(4027)));
		}
		
		public bool PlayerFury(HostID[] remotes, RmiContext rmiContext, int charSeq, float furyVal) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4027));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, furyVal);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerFury, ((RmiID)(4027)));
		}
		

		/// <summary>
		/// Message 4028 writes three ints (charSeq, key, code) and then the uniqCodes list. The
		/// list goes through the same PVPMarshaler list writer as in 4006.
		/// </summary>
		public bool PlayerInvokePassive(HostID remote, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4028));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, key);
			PVPMarshaler.Write(__msg, code);
			PVPMarshaler.Write(__msg, uniqCodes);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerInvokePassive, ((RmiID)(4028)));
		}
		
		public bool PlayerInvokePassive(HostID[] remotes, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4028));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, key);
			PVPMarshaler.Write(__msg, code);
			PVPMarshaler.Write(__msg, uniqCodes);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerInvokePassive, ((RmiID)(4028)));
		}
		

		/// <summary>
		/// Message 4029 puts the Vector3 second, after charSeq and before petSeq and uniqCode, so
		/// the ints do not come as one run.
		/// </summary>
		public bool PlayerSpawnPet(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4029));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, petSeq);
			PVPMarshaler.Write(__msg, uniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSpawnPet, ((RmiID)(4029)));
		}
		
		public bool PlayerSpawnPet(HostID[] remotes, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4029));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, charSeq);
			PVPMarshaler.Write(__msg, pos);
			PVPMarshaler.Write(__msg, petSeq);
			PVPMarshaler.Write(__msg, uniqCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSpawnPet, ((RmiID)(4029)));
		}
		

		/// <summary>
		/// Message 4030 writes ownerUniqCode, index and then projUniqCode, three ints in that
		/// order.
		/// </summary>
		public bool ProjectileCreate(HostID remote, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4030));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, ownerUniqCode);
			PVPMarshaler.Write(__msg, index);
			PVPMarshaler.Write(__msg, projUniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ProjectileCreate, ((RmiID)(4030)));
		}
		
		public bool ProjectileCreate(HostID[] remotes, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4030));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, ownerUniqCode);
			PVPMarshaler.Write(__msg, index);
			PVPMarshaler.Write(__msg, projUniqCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ProjectileCreate, ((RmiID)(4030)));
		}
		

		/// <summary>
		/// Message 4031, the highest ID in this set, writes projUniqCode and then targetUniqCode.
		/// </summary>
		public bool ProjectileTarget(HostID remote, RmiContext rmiContext, int projUniqCode, int targetUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4031));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, projUniqCode);
			PVPMarshaler.Write(__msg, targetUniqCode);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ProjectileTarget, ((RmiID)(4031)));
		}
		
		public bool ProjectileTarget(HostID[] remotes, RmiContext rmiContext, int projUniqCode, int targetUniqCode) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(4031));
			__msg.Write(__rmiID);
			PVPMarshaler.Write(__msg, projUniqCode);
			PVPMarshaler.Write(__msg, targetUniqCode);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ProjectileTarget, ((RmiID)(4031)));
		}
		

		/// <summary>
		/// RmiProxy override that reports the IDs this proxy sends. It returns the static
		/// Common.RmiIDList array itself rather than a new array, so every caller sees the same
		/// instance.
		/// </summary>
		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
