
namespace P2PAutoInvoke
{
	/// <summary>
	/// The values follow listing order. Reordering or inserting above existing keys changes the
	/// numbers of the keys below them. New keys go at the end.
	/// </summary>
	public enum Key
	{
		// 전사 키 순서 유지
		AreaSmash,
		AreaSuperSmash,
		Shield,

		// 드루이드 키 순서 유지
		Drain,
		ShockWave,
		Tornade,
		AttackSpeedUp,
		PurpleWorm,

		// 신규 스킬 등록
		// 기사
		Knight_Shield,

		// 궁수
		Archer_FreezeArrow,

		// 마법사
		Wizard_Manashield,

		// 헤머린
		Hammerlin_CentrifugalForce,

		Lich,
		FuryExplosion,
	}
}
