using UnityEngine;

namespace Constants
{
    public enum CameraModeState : int
    {
        /// <summary>
        /// None is 0. The following members follow declaration order.
        /// </summary>
        None = 0,

        VillageFollowObject,

        FieldFollowObject,

        Controll,//잘라낸 카메라 정보를 건드리는 모드. 

        ObjectInterection,//물체랑 얕은 상호작용.
        StatueInterection, //주로 진입에 사용됨.
        BuildingUpgrade,
        BuildingQuickMove,
        DirectionMode,
        // 굳이 쓰고 싶지는 않은데 일단 플레이 포즈 할 수 있도록.
        WinPose,
        BossDirectionMode,

        BossRelayMode,
        BossRaidPlayer,

        Fishing,
        
        /// <summary>
        /// The UI modes are appended last. Inserting above them shifts their values.
        /// </summary>
        UINone,
        UIFollowObject,
        CharacterZoom,
    }
}
