/*
 * Hands out unique object codes from two counters that are decremented before each return. Init
 * must be called first, since the constructor leaves both counters at 0. The self counter starts
 * at 0 locally, or at -500000 when this client is net master in Party or PVP. The stage counter
 * starts at -50000000.
 */
using UnityEngine;

public class UniqueCodeGenerater
{    
    int _selfManageUniqueCode;          // 자신이 관리하는 unique code ( local, 파티원)
    const int _p2pIDCatagory = -500000; // 파티 Unique Code 는 분류하여 (-50만 ~ ) 사용
    
    int _stageManageUniqueCode;         // Stage 가 관리하는 unique code

    public UniqueCodeGenerater()
    {
    }

    public void Init()
    {
        _selfManageUniqueCode = 0;
        _stageManageUniqueCode = -50000000;

        switch (SingletonBase<GameInfo>.Instance._FieldPlayType)
        {
            case FieldPlayType.Local:
                break;
            case FieldPlayType.Party:
                if(SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == true)
                {
                    // For example, a master's first self code is -500001, while other clients
                    // start from -1.
                    _selfManageUniqueCode += _p2pIDCatagory;
                }
                break;
            case FieldPlayType.PVP:
				if(SingletonGameObjectBase<PVPNetManager>.Instance._NetMaster == true)
                {
                    _selfManageUniqueCode += _p2pIDCatagory;
                }
                break;
        }
    }

    public int GetCode(ObjectBase objectBase, bool spawnByStageController)
    {
        UniqueCodeManageType uniqueCodeManageType = UniqueCodeManageType.Self;

        if (spawnByStageController == true)
        {
            uniqueCodeManageType = UniqueCodeManageType.StageController;
        }

        // Objects spawned by the stage controller draw from the stage range; everything else draws
        // from the self range.
        return GetCode( uniqueCodeManageType );
    }

    public int GetCode(UniqueCodeManageType manageType)
    {
        switch(manageType)
        {
            case UniqueCodeManageType.Self:
                return GetSelfManageUniqueCode();
            case UniqueCodeManageType.StageController:
                return GetStageManageUniqueCode();
        }

        // Any other manage type gets 0, which neither counter returns on its own.
        return 0;
    }

    int GetSelfManageUniqueCode()
    {        
        _selfManageUniqueCode--;
        return _selfManageUniqueCode;
    }

    int GetStageManageUniqueCode()
    {
        // The first stage code after Init is -50000001.
        _stageManageUniqueCode--;
        return _stageManageUniqueCode;
    }
}
