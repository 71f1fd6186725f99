using Nettention.Proud;

namespace HSPVPC2C
{
	/// <summary>
	/// Message IDs for PVP peers (client to client, sent to the match's P2P group), numbered in one block starting at 9001.
	/// RmiIDList must name every constant here, so add any new ID to both places.
	/// </summary>
	class Common
	{
		public const RmiID SystemInfo = (RmiID)9001;
		public const RmiID SystemLoadingComplete = (RmiID)9002;
		public const RmiID SystemStart = (RmiID)9003;
		public const RmiID SystemQuit = (RmiID)9004;
		public const RmiID HeroCompleteRegisterInfo = (RmiID)9005;
		public const RmiID HeroReadySkills = (RmiID)9006;
		public const RmiID HeroCompleteReadySkills = (RmiID)9007;
		public const RmiID HeroCompletePuppet = (RmiID)9008;
		public const RmiID HeroEatBuff = (RmiID)9009;
		public const RmiID SpawnBuff = (RmiID)9010;
		public const RmiID RemoteSetBuff = (RmiID)9011;
		public const RmiID DeleteBuff = (RmiID)9012;
		public const RmiID ObjectState = (RmiID)9013;
		public const RmiID ObjectAddHp = (RmiID)9014;
		public const RmiID ObjectPosition = (RmiID)9015;
		public const RmiID ObjectDirection = (RmiID)9016;
		public const RmiID ObjectTakeDamage = (RmiID)9017;
		public const RmiID PlayerAttack = (RmiID)9018;
		public const RmiID PlayerSkill = (RmiID)9019;
		public const RmiID PlayerLinkedSkill = (RmiID)9020;
		public const RmiID PlayerAddMp = (RmiID)9021;
		public const RmiID PlayerLevelUp = (RmiID)9022;
		public const RmiID PlayerBless = (RmiID)9023;
		public const RmiID PlayerSmoothMove = (RmiID)9024;
		public const RmiID PlayerRunDash = (RmiID)9025;
		public const RmiID PlayerFever = (RmiID)9026;
		public const RmiID PlayerFury = (RmiID)9027;
		public const RmiID PlayerInvokePassive = (RmiID)9028;
		public const RmiID PlayerSpawnPet = (RmiID)9029;
		public const RmiID ProjectileCreate = (RmiID)9030;
		public const RmiID ProjectileTarget = (RmiID)9031;

		public static RmiID[] RmiIDList = new RmiID[]{
			SystemInfo,
			SystemLoadingComplete,
			SystemStart,
			SystemQuit,
			HeroCompleteRegisterInfo,
			HeroReadySkills,
			HeroCompleteReadySkills,
			HeroCompletePuppet,
			HeroEatBuff,
			SpawnBuff,
			RemoteSetBuff,
			DeleteBuff,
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
			PlayerFury,
			PlayerInvokePassive,
			PlayerSpawnPet,
			ProjectileCreate,
			ProjectileTarget
		};
	}
}
