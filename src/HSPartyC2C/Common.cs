using Nettention.Proud;

namespace HSPartyC2C
{
	/// <summary>
	/// Message IDs for party peers (client to client, sent to the party's P2P group), numbered in one block starting at 8001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID SystemInfo = (RmiID)8001;
		public const RmiID SystemReady = (RmiID)8002;
		public const RmiID SystemLoadComplete = (RmiID)8003;
		public const RmiID HeroCompleteRegisterInfo = (RmiID)8004;
		public const RmiID StageCommand = (RmiID)8005;
		public const RmiID StageReadyWakeUp = (RmiID)8006;
		public const RmiID ObjectState = (RmiID)8007;
		public const RmiID ObjectAddHp = (RmiID)8008;
		public const RmiID ObjectPosition = (RmiID)8009;
		public const RmiID ObjectDirection = (RmiID)8010;
		public const RmiID ObjectTakeDamage = (RmiID)8011;
		public const RmiID PlayerAttack = (RmiID)8012;
		public const RmiID PlayerSkill = (RmiID)8013;
		public const RmiID PlayerLinkedSkill = (RmiID)8014;
		public const RmiID PlayerAddMp = (RmiID)8015;
		public const RmiID PlayerLevelUp = (RmiID)8016;
		public const RmiID PlayerBless = (RmiID)8017;
		public const RmiID PlayerSmoothMove = (RmiID)8018;
		public const RmiID PlayerRunDash = (RmiID)8019;
		public const RmiID PlayerFever = (RmiID)8020;
		public const RmiID PlayerInvokePassive = (RmiID)8021;
		public const RmiID PlayerSpawnPet = (RmiID)8022;
		public const RmiID ProjectileCreate = (RmiID)8023;
		public const RmiID ProjectileTarget = (RmiID)8024;
		public const RmiID MonsterSpawn = (RmiID)8025;
		public const RmiID MonsterTarget = (RmiID)8026;
		public const RmiID MonsterTakeBuff = (RmiID)8027;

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
