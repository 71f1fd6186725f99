namespace Constants
{
    public enum CommonActorEffectPrefab : int
    {
        /// <summary>
        /// HitBlink is 0. The order sets each prefab's index.
        /// </summary>
        HitBlink,

        StunEffect, // 스턴 상태 이펙트 (2014/10/10)
        FrozenEffect, // 빙결 상태 이펙트 (2014/10/29)
        SleepEffect, // 수면 상태 이펙트 (2014/11/13)
        FearEffect, // 공포 상태 이펙트 (2014/11/13)
        StoneEffect, // 돌화 상태 이펙트 (2014/11/13)
        SlowEffect,
        SlowIceEffect,
        SlowTreeEffect,
        PoisonEffect,
        Poison2Effect,
        FireDotEffect,
        BleedingEffect,
        
        NormalDamage, // 노멀 데미지 효과 (2014/12/09)
        NorAtkHit,  // 일반 공격 피격 이펙트.  (2014/12/18)
        CriAtkHit,  // 치명타 피격 이펙트.  (2014/12/18)

        Fever,  // 피버 (게이지 가득참) (2014.12.18)
        FeverScreen, // 피버에서 피격시 쓰이는 Screen 이펙트 (2014.12.18)
        FeverHit, // 피버에서 피격시 쓰이는 이펙트 (2014.12.18)

        Evasion, // 회피 이펙트
        

        /// <summary>
        /// Spawn effects come in Small, Medium and Large, in that order, like the elite markers.
        /// </summary>
        Monster_Spawn, // 마법진 스폰이펙트. Zone Small Size
        Monster_Spawn_Medium,
        Monster_Spawn_Large, // 마법진 스폰이펙트. Zone Large Size
        
        EliteMonsterMarkerSmall, // 엘리트몹 Marker
        EliteMonsterMarkerMedium,
        EliteMonsterMarkerLarge,

        VipEffect_LV1,
        VipEffect_LV2,

        ForgeEffect_BOW_LV1,
        ForgeEffect_BOW_LV2,
        ForgeEffect_BOW_LV3,

        ForgeEffect_STAFF_LV1,
        ForgeEffect_STAFF_LV2,
        ForgeEffect_STAFF_LV3,

        ForgeEffect_SWORD_LV1,
        ForgeEffect_SWORD_LV2,
        ForgeEffect_SWORD_LV3,
        Hit_HeadButt,
        Revive,
        /// <summary>
        /// Append new prefabs here so earlier indices do not shift.
        /// </summary>
        Prop_Spawn,

     }
}
