/*
 * Defines the 27 message IDs of the party's peer-to-peer calls, running from 4001 through 4027
 * with no gaps, and gathers them in RmiIDList. The party Proxy returns RmiIDList from
 * GetRmiIDList. This block does not overlap the PVP server-to-client IDs 3001 and 3002. The Proxy
 * writes each ID a second time as a number literal, so renumbering a constant here also means
 * changing that literal there.
 */
using Nettention.Proud;

namespace HSPartyC2C
{
	/// <summary>
	/// Message IDs of the calls of party peers to each other (sent to the party's P2P group),
	/// numbered in one block starting at 4001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID SystemInfo = (RmiID)4001;
		public const RmiID SystemReady = (RmiID)4002;
		public const RmiID SystemLoadComplete = (RmiID)4003;
		public const RmiID HeroCompleteRegisterInfo = (RmiID)4004;
		public const RmiID StageCommand = (RmiID)4005;
		public const RmiID StageReadyWakeUp = (RmiID)4006;
		public const RmiID ObjectState = (RmiID)4007;
		public const RmiID ObjectAddHp = (RmiID)4008;
		public const RmiID ObjectPosition = (RmiID)4009;
		public const RmiID ObjectDirection = (RmiID)4010;
		public const RmiID ObjectTakeDamage = (RmiID)4011;
		public const RmiID PlayerAttack = (RmiID)4012;
		public const RmiID PlayerSkill = (RmiID)4013;
		public const RmiID PlayerLinkedSkill = (RmiID)4014;
		public const RmiID PlayerAddMp = (RmiID)4015;
		public const RmiID PlayerLevelUp = (RmiID)4016;
		public const RmiID PlayerBless = (RmiID)4017;
		public const RmiID PlayerSmoothMove = (RmiID)4018;
		public const RmiID PlayerRunDash = (RmiID)4019;
		public const RmiID PlayerFever = (RmiID)4020;
		public const RmiID PlayerInvokePassive = (RmiID)4021;
		public const RmiID PlayerSpawnPet = (RmiID)4022;
		public const RmiID ProjectileCreate = (RmiID)4023;
		public const RmiID ProjectileTarget = (RmiID)4024;
		public const RmiID MonsterSpawn = (RmiID)4025;
		public const RmiID MonsterTarget = (RmiID)4026;
		public const RmiID MonsterTakeBuff = (RmiID)4027;

		/// <summary>
		/// Holds one entry per constant, in declaration order. Leaving a constant out would drop
		/// its ID from what the Proxy reports through GetRmiIDList.
		/// </summary>
		public static RmiID[] RmiIDList = new RmiID[]{
			SystemInfo,
			SystemReady,
			SystemLoadComplete,
			HeroCompleteRegisterInfo,
			StageCommand,
			StageReadyWakeUp,
			ObjectState,
			ObjectAddHp,
			ObjectPosition,
			ObjectDirection,
			ObjectTakeDamage,
			PlayerAttack,
			PlayerSkill,
			PlayerLinkedSkill,
			PlayerAddMp,
			PlayerLevelUp,
			PlayerBless,
			PlayerSmoothMove,
			PlayerRunDash,
			PlayerFever,
			PlayerInvokePassive,
			PlayerSpawnPet,
			ProjectileCreate,
			ProjectileTarget,
			MonsterSpawn,
			MonsterTarget,
			MonsterTakeBuff
		};
	}
}
