/*
 * Turns quest completion conditions into event handlers that advance a condition's progress.
 * Construct picks a CompleteFunctor subclass from the parent CompleteCondition's _CompleteType,
 * and for graded types it also sets a filter derived from the type's offset within its group. Each
 * subclass constructor declares the CommonEventType it listens to. InterceptEvent casts the
 * incoming event, looks up the related game object, applies the quest's filters and calls
 * Interaction. Interaction updates the shared _CurrentProgress on the parent and calls
 * SetCondition(1) once the target is reached. Most of the subclasses defined here then invoke
 * _UpdateFunc.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Constants;

public class CompleteFunctor
{
    /// <summary>
    /// Optional callback run after progress handling. Every call site in these subclasses checks it
    /// for null first, so it may stay unset.
    /// </summary>
    public System.Action _UpdateFunc;

    /// <summary>
    /// The condition this functor advances. Its _CurrentProgress, _CompleteValue and completion
    /// flag are the state Interaction reads and writes.
    /// </summary>
    public CompleteCondition _Parent                { get; set; }
    /// <summary>
    /// Event kind this functor handles. Each subclass constructor here fixes it to match the event
    /// class its InterceptEvent casts to.
    /// </summary>
    public CommonEventType _ReceiveEventType        { get; set; }

    /// <summary>
    /// 이벤트 수신 시 처리
    /// </summary>
    public virtual void InterceptEvent(BaseEvent evt)                       { }         
    /// <summary>
    /// Applies one accepted event to the parent's progress. The meaning of code depends on the
    /// subclass: a stage, object or item code, a rank, a grade or a level.
    /// </summary>
    protected virtual void Interaction(int code)                            { }               

    /// <summary>
    /// Factory that returns a functor for parent._CompleteType. It returns null when the type has
    /// no case below or when a graded group's offset is negative.
    /// </summary>
    public static CompleteFunctor Construct(CompleteCondition parent)
    {
        CompleteFunctor newFunc = null;

        switch (parent._CompleteType)
        {
            case QuestCompleteType.None:                                                    //없음
                newFunc = new EmptyFunctor(parent);
                break;
            case QuestCompleteType.Talking_Npc:                                             //NPC와 대화하기
                newFunc = new TalkNpcFunc(parent);
                break;
            case QuestCompleteType.Meeting_Npc:                                             //특정 NPC 찾기
                newFunc = new MeetingNpcFunc(parent);
                break;
            case QuestCompleteType.Stage_Clear:                                             //스테이지 클리어
                newFunc = new StageClearFunc(parent);
                break;
            case QuestCompleteType.Kill_Monster:                                            //몬스터 처치
                newFunc = new MonsterKillFunc(parent);
                break;
            case QuestCompleteType.Item_Extract_All:
            case QuestCompleteType.Item_Extract_Green:
            case QuestCompleteType.Item_Extract_Blue:
            case QuestCompleteType.Item_Extract_Purple:
            case QuestCompleteType.Item_Extract_Gold:
            case QuestCompleteType.Item_Extract_Red:
                {
                    ItemDeComposeFunc.DeComposeType comType = ItemDeComposeFunc.DeComposeType.All;
                    // The offset from the first member of the group becomes the filter. The
                    // QuestCompleteType members from Item_Extract_All to Item_Extract_Red must be
                    // contiguous and in the same order as DeComposeType. Example: if
                    // Item_Extract_Blue follows Item_Extract_All by two, value is 2, which gives
                    // DeComposeType.Blue.
                    int value = ((int)parent._CompleteType - (int)QuestCompleteType.Item_Extract_All);
                    // The offset is negative only if a member of this group is declared before
                    // Item_Extract_All in QuestCompleteType. In that case null is returned instead
                    // of a functor.
                    if (value < 0)
                    {
                        return null;
                    }
                    comType = (ItemDeComposeFunc.DeComposeType)value;

                    ItemDeComposeFunc dCompose = new ItemDeComposeFunc(parent);
                    dCompose.SetDecompose(comType);
                    newFunc = dCompose;
                }
                break;
            case QuestCompleteType.Item_Levelup:                                            //장비 레벨 강화
                newFunc = new ItemLevelUpFunc(parent);
                break;
            case QuestCompleteType.Item_Evolve_All:
            case QuestCompleteType.Item_Evolve_B:
            case QuestCompleteType.Item_Evolve_A:
            case QuestCompleteType.Item_Evolve_S:
            case QuestCompleteType.Item_Evolve_SS:
            case QuestCompleteType.Item_Evolve_SSS:
                {
                    ItemEvolveFunc.EvolveType comType = ItemEvolveFunc.EvolveType.All;
                    // Same offset scheme as above: Item_Evolve_All through Item_Evolve_SSS must
                    // line up with EvolveType. For example, an offset of 3 selects EvolveType.S.
                    int value = ((int)parent._CompleteType - (int)QuestCompleteType.Item_Evolve_All);
                    if (value < 0)
                    {
                        return null;
                    }
                    comType = (ItemEvolveFunc.EvolveType)value;

                    ItemEvolveFunc eEvolve = new ItemEvolveFunc(parent);
                    eEvolve.SetEvolve(comType);
                    newFunc = eEvolve;
                }
                break;
            case QuestCompleteType.Item_Enchant:                                            //장비 옵션 강화
                newFunc = new ItemEnchantFunc(parent);
                break;
            case QuestCompleteType.Skill_Levelup:                                           //스킬 레벨 강화
                newFunc = new SkillLevelUpFunc(parent);
                break;
            case QuestCompleteType.Skill_Evolve_All:                                        //스킬 등급 강화
                newFunc = new SkillEvolveFunc(parent);
                break;
            case QuestCompleteType.Pet_Levelup:                                             //펫 레벨 강화
                newFunc = new PetLevelUpFunc(parent);
                break;
            case QuestCompleteType.Pet_Evolve_All:                                          //펫 등급 강화
            case QuestCompleteType.Pet_Evolve_Green:
            case QuestCompleteType.Pet_Evolve_Blue:
            case QuestCompleteType.Pet_Evolve_Purple:
            case QuestCompleteType.Pet_Evolve_Orange:
                {
                    PetEvolveFunc.PetEvolveRank comType = PetEvolveFunc.PetEvolveRank.All;
                    // The offset from Pet_Evolve_All selects the PetEvolveRank. For example, an
                    // offset of 4 gives Orange.
                    int value = ((int)parent._CompleteType - (int)QuestCompleteType.Pet_Evolve_All);
                    if (value < 0)
                    {
                        return null;
                    }
                    comType = (PetEvolveFunc.PetEvolveRank)value;

                    PetEvolveFunc peEvolve = new PetEvolveFunc(parent);
                    peEvolve.SetPetEvolve(comType);
                    newFunc = peEvolve;
                }
                break;
            case QuestCompleteType.Pet_Enchant_All:
            case QuestCompleteType.Pet_Enchant_2:
            case QuestCompleteType.Pet_Enchant_3:
            case QuestCompleteType.Pet_Enchant_4:
            case QuestCompleteType.Pet_Enchant_5:
                {
                    PetEnchantFunc.PetEnchantGrade comType = PetEnchantFunc.PetEnchantGrade.All;
                    // The offset from Pet_Enchant_All selects the PetEnchantGrade. For example, an
                    // offset of 1 gives Grade_2.
                    int value = ((int)parent._CompleteType - (int)QuestCompleteType.Pet_Enchant_All);
                    if (value < 0)
                    {
                        return null;
                    }
                    comType = (PetEnchantFunc.PetEnchantGrade)value;

                    PetEnchantFunc peEnchant = new PetEnchantFunc(parent);
                    peEnchant.SetPetEnchant(comType);
                    newFunc = peEnchant;
                }
                break;
            case QuestCompleteType.Rune_Compose_All:
            case QuestCompleteType.Rune_Compose_D:
            case QuestCompleteType.Rune_Compose_C:
            case QuestCompleteType.Rune_Compose_B:
            case QuestCompleteType.Rune_Compose_A:
            case QuestCompleteType.Rune_Compose_S:
            case QuestCompleteType.Rune_Compose_SS:
            case QuestCompleteType.Rune_Compose_SSS:
                {
                    RuneComposeFunc.RuneComposeRank comType = RuneComposeFunc.RuneComposeRank.All;
                    // The offset from Rune_Compose_All selects the RuneComposeRank, so the two
                    // enums must keep the same order.
                    int value = ((int)parent._CompleteType - (int)QuestCompleteType.Rune_Compose_All);
                    if (value < 0)
                    {
                        return null;
                    }
                    comType = (RuneComposeFunc.RuneComposeRank)value;

                    RuneComposeFunc runeComp = new RuneComposeFunc(parent);
                    runeComp.SetRuneCompose(comType);
                    newFunc = runeComp;
                }
                break;
            case QuestCompleteType.Play_InfiniteBattel:                                      //무한의 탑                                          
                newFunc = new PlayInfiniteBattleFunc(parent);
                break;
            case QuestCompleteType.Play_BossRelay:                                           //보스 주차 레이드                                          
                newFunc = new PlayBossRelayFunc(parent);
                break;
            case QuestCompleteType.Play_AsyncPvP_1:                                          //명예의 전당 거대신수
                newFunc = new PlayAsyncPvPFunc(parent);
                break;
            case QuestCompleteType.Play_SyncPvP:                                             //실시간 난투
                newFunc = new PlaySyncPvPFunc(parent);
                break;
        }

        // Stays null for any completion type not listed in the switch.
        return newFunc;
    }
}

public class EmptyFunctor : CompleteFunctor
{
    /// <summary>
    /// Listens to no event type, so this condition completes only through Interaction.
    /// </summary>
    public EmptyFunctor(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.None;
    }

    protected override void Interaction(int code)
    {
        // Runs only on an incomplete condition. It raises progress to the target (never lowers it)
        // and completes the condition in one step.
        if (!_Parent._IsCompleteCondition)
        {
            if(_Parent._CompleteValue > _Parent._CurrentProgress)
                _Parent._CurrentProgress = _Parent._CompleteValue;

            _Parent.SetCondition(1);
        }
    }
}

public class StageClearFunc : CompleteFunctor
{
    public StageClearFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.StageCommand;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        // Any other event class is logged as an error. Stage commands other than StageComplete are
        // ignored silently.
        StageCommandBase command = evt as StageCommandBase;
        if (command == null)
        {
            Debug.LogError("StageCompleteEvent Type miss Cast");
            return;
        }

        if (command._StageCommandType != StageCommandType.StageComplete)
            return;

        // The condition's first code names the stage to check, whichever stage the command came
        // from.
        Interaction(_Parent._FirstCompleteCode);
    }

    /// <summary>
    /// Reads clear data from StageManager rather than counting events. Progress therefore equals
    /// the stage's recorded play count, capped at _CompleteValue.
    /// </summary>
    protected override void Interaction(int code)
    {
        //스테이지 클리어 처리
        if (_Parent._IsCompleteCondition)
            return;

        //클리어된 스테이지인지 확인
        if (!SingletonGameObjectBase<StageManager>.Instance.IsClearStage(code))
            return;

        StageInfo clearStageInfo = SingletonGameObjectBase<StageManager>.Instance.GetStageClearInfo(code);
        if (clearStageInfo == null)
            return;

        //Clear true false확인.
        if (clearStageInfo.Clear != System.Convert.ToInt32(true))
            return;
        
        // Example: with a target of 3, a PlayCount of 5 sets progress to 3 and completes. A
        // PlayCount of 2 sets progress to 2 and waits for a later StageComplete.
        int clearCnt = _Parent._CompleteValue;

        if (clearStageInfo.PlayCount >= clearCnt)
        {
            _Parent._CurrentProgress = clearCnt;
        }
        else
        {
            _Parent._CurrentProgress = clearStageInfo.PlayCount;
        }

        //완료 조건 체크
        if (_Parent._CurrentProgress >= clearCnt)
        {
            // Re-applies the cap before completing. Here _UpdateFunc runs only on completion, not
            // on partial progress.
            _Parent._CurrentProgress = clearCnt;
            _Parent.SetCondition(1);            

            if (_UpdateFunc != null)
            {                
                _UpdateFunc();
            }
        }
    }
}

public class MeetingNpcFunc : CompleteFunctor
{
    public MeetingNpcFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.Talk;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        TalkEvent talkEvt = evt as TalkEvent;
        if (talkEvt == null)
        {
            Debug.LogError("TalkEvent Event Type miss Cast");
            return;
        }

        // The talk event only triggers the check. The NPC compared is the object currently
        // selected in InterectionObjectSelecter, not the event's actor.
        Interaction(_Parent._FirstCompleteCode);
    }

    protected override void Interaction(int code)
    {
        if (_Parent._IsCompleteCondition)
            return;

        ObjectBase talkObj = SingletonGameObjectBase<InterectionObjectSelecter>.Instance.CurrectSelectedObj;
        if (talkObj == null)
            return;
        
        // Completes only when the selected object's code equals the condition's first code.
        // Progress is left unchanged here.
        if (code != talkObj._ObjectCode)
            return;

        _Parent.SetCondition(1);
    }
}

public class TalkNpcFunc : CompleteFunctor
{
    public TalkNpcFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.Talk;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        TalkEvent talkEvt = evt as TalkEvent;
        if(talkEvt == null)
        {
            Debug.LogError("TalkEvent Event Type miss Cast");
            return;
        }

        // Unlike MeetingNpcFunc, the code looked up here comes from the talk event's actor.
        Interaction(talkEvt._Actor._ObjectCode);
    }

    protected override void Interaction(int code)
    {
        if (_Parent._IsCompleteCondition)
            return;

        // Once a target is recorded on the parent, later talk events are ignored.
        if (_Parent._TargeObject != null)
            return;

        ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(code);
        if (obj == null)
        {
            Debug.LogError("Not Found Npc Object");
            return;
        }

        // Records the found object as the condition's target before building dialogue. If the
        // current quest event has no dialogues, the target stays recorded but the condition is not
        // completed.
        if (_Parent._TargeObject == null)
        {
            _Parent._TargeObject = obj;
        }
        else if( _Parent._TargeObject._ObjectCode == obj._ObjectCode )
        {
            return;
        }

        List<QuestDialogue> dialogueList = new List<QuestDialogue>();

        // Dialogues come from the quest event at index _Quest._CurrentEvent and are copied in
        // order into the list.
        int comepleteItemOffset = (int)_Parent._Quest._CurrentEvent;
        for (int i = 0; i < _Parent._Quest._QuestEvent[comepleteItemOffset]._Dialogues.Length; i++)
        {
            dialogueList.Add(_Parent._Quest._QuestEvent[comepleteItemOffset]._Dialogues[i]);
        }

        if (dialogueList.Count > 0)
        {
            // Queues the dialogues and asks the controller to show the next one. Progress is then
            // forced to the target, the condition is completed and _UpdateFunc is called.
            SingletonBase<QuestDialogueController>.Instance.AddDialogue(dialogueList.ToArray());
            SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();

            if (_Parent._CompleteValue != _Parent._CurrentProgress)
            {
                _Parent._CurrentProgress = _Parent._CompleteValue;
            }            
            if (!_Parent._IsCompleteCondition)
            {
                _Parent.SetCondition(1);
                if (_UpdateFunc != null)
                {
                    _UpdateFunc();
                }
            }
        }
    }
}

public class MonsterKillFunc : CompleteFunctor
{
    public MonsterKillFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.MonsterDie;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        MonsterDieEvent talkEvt = evt as MonsterDieEvent;
        if (talkEvt == null)
        {
            Debug.LogError("MonsterDieEvent Event Type miss Cast");
            return;
        }

        // The dead monster's object code is what Interaction compares with the target monster.
        Interaction(talkEvt._objectCode);
    }

    protected override void Interaction(int code)
    {
        if (_Parent._IsCompleteCondition)
            return;

        // The first code is matched against StageManager's current stage code, so kills count only
        // while that stage is the current one.
        int cellValue = _Parent._FirstCompleteCode;              /*Cell Value*/
        if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode != cellValue)       //Curret Cell
        {
            return;
        }

        // The second code is the monster that must die; kills of other monsters are ignored.
        int targetMonCode = _Parent._SecondCompleteCode;         /*Monster Code*/
        if (targetMonCode != code)
        {
            return;
        }

        // Chance check: a rate strictly between 0 and 100 rolls a value between 0 and 100 and
        // counts the kill only if the roll is at most the rate. A rate of 0 or less, or of 100 or
        // more, always counts. Example: with rate 30, a roll of 25.4 counts and a roll of 71 is
        // skipped.
        float rate = _Parent._GetItemRate;
        bool isRateInMonster = false;
        if (rate > 0)
        {
            if (rate < 100.0f)
            {
                float targetItemRate = GameUtil.GetRandomRange(0.0f, 100.0f);
                if (targetItemRate <= rate )
                {
                    isRateInMonster = true;
                }
                else
                {
                    isRateInMonster = false;
                }
            }
            else
            {
                isRateInMonster = true;
            }
        }
        else //0 none Rate
        {
            isRateInMonster = true;
        }

        if (!isRateInMonster)
        {
            return;
        }

        // Progress rises by one per counted kill, never past _CompleteValue. The progress popup is
        // queued only when progress actually rises.
        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            ++_Parent._CurrentProgress;

            //진행 상황 추가
            QuestProgressPopupInfo questInfo = new QuestProgressPopupInfo(_Parent._GuideMent, _Parent._CurrentProgress, _Parent._CompleteValue);
            UIQuestProgressPopup.AddGamePopupInfo(questInfo);
        }

        // No _UpdateFunc call here; completion is reported through SetCondition alone.
        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }
    }
}

public class ItemDeComposeFunc : CompleteFunctor
{
    /// <summary>
    /// All accepts any grade. The others are compared as integers with the item's GradeInt, so
    /// Green matches grade 1 and Red matches grade 5.
    /// </summary>
    public enum DeComposeType
    {
        All,        //모든 아이템
        Green,      //녹색
        Blue,       //파란색
        Purple,     //보라
        Gold,       //금색
        Red,        //붉은색
    }

    /// <summary>
    /// Set by Construct through SetDecompose. It stays All (0) if never set.
    /// </summary>
    protected DeComposeType _decompose;

    public ItemDeComposeFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.DecomposeItem;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        ItemDecomposeEvent decomEvt = evt as ItemDecomposeEvent;

        if (decomEvt == null)
        {
            Debug.LogError("ItemDecomposeEvent Event Type miss Cast");
            return;
        }

        if (decomEvt._ItemCodeList == null)
        {
            return;
        }

        // Each decomposed item code is handled separately, so one event carrying three matching
        // items can add three to progress.
        for (int i = 0; i < decomEvt._ItemCodeList.Count; ++i )
        {
            Interaction(decomEvt._ItemCodeList[i]);
        }
    }

    protected override void Interaction(int code)
    {
        if (_Parent._IsCompleteCondition)
            return;
        
        // A positive first code restricts counting to that item code. Zero or negative accepts any
        // item.
        if (_Parent._FirstCompleteCode > 0 &&
           _Parent._FirstCompleteCode != code)
        {
            return;
        }

        // The grade comes from the item table entry for the decomposed code.
        int grade = ItemTableInfo.GetItemInfo(code).GradeInt;

        if(DeComposeType.All != _decompose)         //아이템 등급이 다른 경우 PASS
        {
            if ((int)_decompose != grade)
            {
                return;
            }
        }

        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        // Called for every item that passes the filters, whether or not this call completed the
        // condition.
        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }
    }

    public void SetDecompose(DeComposeType type)
    {
        _decompose = type;
    }
}

public class ItemLevelUpFunc : CompleteFunctor
{
    public ItemLevelUpFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.ItemLevelUp;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        ItemLevelUpEvent levEvt = evt as ItemLevelUpEvent;

        if (levEvt == null)
        {
            Debug.LogError("ItemLevelUpFunc Event Type miss Cast");
            return;
        }

        // The event's code is passed straight through for Interaction to compare with the first
        // code.
        Interaction(levEvt._code);
    }

    protected override void Interaction(int code)
    {
        if (_Parent._IsCompleteCondition)
            return;

        // A first code of zero means any item counts; otherwise only the matching code does. Each
        // accepted event adds one, capped at _CompleteValue.
        if( _Parent._FirstCompleteCode != 0 &&
            _Parent._FirstCompleteCode != code)
        {
            return;
        }

        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }
    }
}

public class ItemEvolveFunc : CompleteFunctor
{
    /// <summary>
    /// All accepts any rank. B through SSS are compared by integer value with the rank derived in
    /// Interaction.
    /// </summary>
    public enum EvolveType
    {
        All,
        B,
        A,
        S,
        SS,
        SSS,
    }

    /// <summary>
    /// Set through SetEvolve by Construct. It is 0 (All) unless set.
    /// </summary>
    public EvolveType _evolve;

    public ItemEvolveFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.ItemEvolve;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        ItemEvolveEvent evolveEvt = evt as ItemEvolveEvent;
        if (evolveEvt == null)
        {
            Debug.LogError("ItemEvolveEvent Event Type miss Cast");
            return;
        }

        // Looks up the evolved item by the hero's sequence and the event's serial. An unknown
        // serial ends handling.
        ItemBase evolveItem = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                                                       evolveEvt._item_serial);
        if (evolveItem == null)
            return;

        if (_Parent._IsCompleteCondition)
            return;

        // The item-code filter runs here, before Interaction, which then receives the item's rank
        // value rather than an item code.
        if( _Parent._FirstCompleteCode != 0 &&
            _Parent._FirstCompleteCode != evolveItem._ItemCode )
        {
            return;
        }
        
        Interaction((int)evolveItem._ItemTableInfo.GetRank.RankValue);
    }

    protected override void Interaction(int code)
    {
        //code -> 등급
        //enumCardGrade (1,2,3,4,5,6);   const.
        int grade = code;
        Constants.eItemRank rank = Constants.eItemRank.NONE;
        if (grade > 0)
        {
            // Shifts the rank value down by one before comparing with EvolveType; values of 0 or
            // less are cast unchanged. Example: rank value 3 becomes 2, which matches
            // EvolveType.A. With filter SS (4), only rank value 5 counts.
            rank = (Constants.eItemRank)(grade - 1);
        }
        else
        {
            rank = (Constants.eItemRank)grade;
        }

        if( EvolveType.All != _evolve )
        {
            if ((int)_evolve != (int)rank)
            {
                return;
            }
        }
        
        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }

    }

    public void SetEvolve(EvolveType type)
    {
        _evolve = type;
    }
}

public class ItemEnchantFunc : CompleteFunctor
{
    public ItemEnchantFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.ItemEnchant;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        ItemEnchantEvent enEvt = evt as ItemEnchantEvent;

        if (enEvt == null)
        {
            Debug.LogError("ItemEnchantEvent Event Type miss Cast");
            return;
        }

        // Looks up the hero's item by serial and requires it to be an EquipmentItem. No item, or
        // any other item type, is ignored.
        EquipmentItem item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                                                                          enEvt._serial) as EquipmentItem;
        if (item == null)
            return;

        if (_Parent._IsCompleteCondition)
            return;

        // The completion and item-code checks happen here, so Interaction itself applies no
        // filters.
        if (_Parent._FirstCompleteCode != 0 &&
            _Parent._FirstCompleteCode != item._ItemCode)
        {
            return;
        }

        Interaction(item._EnchantLevel);
    }

    protected override void Interaction(int code)
    {
        // Each accepted enchant adds exactly one to progress, capped at _CompleteValue.
        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }
    }
}

public class SkillLevelUpFunc : CompleteFunctor
{
    public SkillLevelUpFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.SkillLevelUp;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        SkillLevelUpEvent skillLevEvt = evt as SkillLevelUpEvent;

        if (skillLevEvt == null)
        {
            Debug.LogError("SkillLevelUpEvent Event Type miss Cast");
            return;
        }

        // Finds the hero's skill by the event's sequence number. The skill's _Code, not the
        // sequence, is matched against the first code.
        CharacterSkill skill = SingletonBase<CharacterSkillManager>.Instance.GetSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                                                                                      skillLevEvt._seq);
        if (skill == null)
            return;

        if (_Parent._IsCompleteCondition)
            return;

        if (_Parent._FirstCompleteCode != 0 &&
            _Parent._FirstCompleteCode != skill._Code)
        {
            return;
        }

        Interaction(skill._Level);
    }

    /// <summary>
    /// Counts level-up events: one per accepted event, capped at _CompleteValue, followed by the
    /// completion check and _UpdateFunc.
    /// </summary>
    protected override void Interaction(int code)
    {
        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }
    }
}

public class SkillEvolveFunc : CompleteFunctor
{
    public SkillEvolveFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.SkillEvolveAll;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        SkillEvolveAllEvent skillEvolveEvt = evt as SkillEvolveAllEvent;

        if (skillEvolveEvt == null)
        {
            Debug.LogError("SkillEvolveAllEvent Event Type miss Cast");
            return;
        }

        // Same lookup as SkillLevelUpFunc, but for skill evolve events. A first code of zero
        // accepts any skill.
        CharacterSkill skill = SingletonBase<CharacterSkillManager>.Instance.GetSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                                                                                      skillEvolveEvt._seq);
        if (skill == null)
            return;

        if (_Parent._IsCompleteCondition)
            return;

        if (_Parent._FirstCompleteCode != 0 &&
            _Parent._FirstCompleteCode != skill._Code )
        {
            return;
        }

        Interaction(skill._EvolveGrade);
    }

    /// <summary>
    /// Each accepted evolve event adds one to progress, capped at _CompleteValue.
    /// </summary>
    protected override void Interaction(int code)
    {
        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }
    }
}

public class PetLevelUpFunc : CompleteFunctor
{
    public PetLevelUpFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.PetLevelUp;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        PetLevelUpEvent petLevelEvt = evt as PetLevelUpEvent;

        if (petLevelEvt == null)
        {
            Debug.LogError("PetLevelUpEvent null");
            return;
        }

        // The pet is looked up in PetManager by the event's code. An unknown pet is ignored before
        // the completion check.
        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(petLevelEvt._code);
        if (petInfo == null)
            return;

        if (_Parent._IsCompleteCondition)
            return;

        // A first code of zero accepts any pet; otherwise the pet code must match.
        if (_Parent._FirstCompleteCode != 0 &&
            _Parent._FirstCompleteCode != petInfo._petCode )
        {
            return;
        }

        Interaction(petInfo._petLevel);
    }

    protected override void Interaction(int code)
    {
        // Each accepted level-up adds one, capped at _CompleteValue.
        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }
    }
}

public class PetEvolveFunc : CompleteFunctor
{
    /// <summary>
    /// All accepts any rank. The other values must equal the band that GetParsePetGrade derives
    /// from the pet's rank.
    /// </summary>
    public enum PetEvolveRank
    {
        All,
        Green,
        Blue,
        Purple,
        Orange,
    }

    /// <summary>
    /// Set by Construct through SetPetEvolve. It is All unless set.
    /// </summary>
    protected PetEvolveRank _evolve;

    public PetEvolveFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.PetEvolve;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        PetEvolveEvent evolveEvt = evt as PetEvolveEvent;

        if (evolveEvt == null)
        {
            Debug.LogError("PetEvolveEvent null");
            return;
        }

        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(evolveEvt._code);
        if (petInfo == null)
            return;

        if (_Parent._IsCompleteCondition)
            return;

        if (_Parent._FirstCompleteCode != 0 &&
            _Parent._FirstCompleteCode != petInfo._petCode )
        {
            return;
        }

        // The pet's rank, not its code, is passed on for band matching.
        Interaction(petInfo._petRank);
    }

    protected override void Interaction(int code)
    {
        // When a band filter is set, a pet whose rank maps to a different band is not counted. A
        // mapping result of All never matches here, so White_0 and unlisted ranks never count.
        if( PetEvolveRank.All != _evolve )
        {
            /*  현재 펫 등급            Type 값     그 전의 등급
             *  green_0 , green_1       Green       
             *  blue_0,  blue_1,  blue_2    Blue    => ex) Blue_2 진화 시 진화함
             *  purple_0,.purple_1,.purple_2,.purple_3  Purple => ex) Purple_3 진화 시 진화함
             *  gold_0                  Orange      => ex) Orange_0 진화 시 진화함
             *  white_0                 White       Not String => White_0 진화는 없음
             *  
             *  퀘스트 상세 조건                  진화 값
             *  enum QuestCompleteType.Pet_Evolve_All,
             *  enum QuestCompleteType.Pet_Evolve_Green,
             *  enum QuestCompleteType.Pet_Evolve_Blue,
             *  enum QuestCompleteType.Pet_Evolve_Purple,
             *  enum QuestCompleteType.Pet_Evolve_Orange,
            */
            
            if (_evolve != GetParsePetGrade(code))
                return;
        }
        
        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }
    }

    public void SetPetEvolve(PetEvolveRank type)
    {
        _evolve = type;
    }

    /// <summary>
    /// 진화 해야할 Type을 반환해줌
    /// </summary>
    /// <param name="rank"> enum enumPetRank : </param>
    /// <returns></returns>
    protected PetEvolveRank GetParsePetGrade(int rank)
    {
        PetEvolveRank type = PetEvolveRank.All;

        // Collapses sub-ranks into one band: Green_0 and Green_1 give Green, Blue_0 to Blue_2 give
        // Blue, Purple_0 to Purple_3 give Purple, and Gold_0 gives Orange. White_0 and any other
        // value fall back to All.
        switch ((enumPetRank)rank)
        {
            case enumPetRank.Green_0:
            case enumPetRank.Green_1:
                type = PetEvolveRank.Green;
                break;

            case enumPetRank.Blue_0:
            case enumPetRank.Blue_1:
            case enumPetRank.Blue_2:
                type = PetEvolveRank.Blue;
                break;

            case enumPetRank.Purple_0:
            case enumPetRank.Purple_1:
            case enumPetRank.Purple_2:
            case enumPetRank.Purple_3:
                type = PetEvolveRank.Purple;
                break;

            case enumPetRank.Gold_0:
                type = PetEvolveRank.Orange;
                break;

            case enumPetRank.White_0:
                //White Not Evolve
                break;
        }

        return type;
    }
}

public class PetEnchantFunc : CompleteFunctor
{
    /// <summary>
    /// All accepts any grade. Grade_2 to Grade_5 hold the values 1 to 4 and are converted in
    /// Interaction before comparing with the pet's grade.
    /// </summary>
    public enum PetEnchantGrade
    {
        All,
        Grade_2,
        Grade_3,
        Grade_4,
        Grade_5,
    }

    /// <summary>
    /// Set by Construct through SetPetEnchant. It is All unless set.
    /// </summary>
    protected PetEnchantGrade _enchant;

    public PetEnchantFunc(CompleteCondition parent)
    {
        _Parent = parent;
        _ReceiveEventType = CommonEventType.PetEnchant;
    }

    public override void InterceptEvent(BaseEvent evt)
    {
        PetEnchantEvent enchantEvt = evt as PetEnchantEvent;

        if (enchantEvt == null)
        {
            Debug.LogError("PetEnchantEvent null");
            return;
        }

        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.FindPet(enchantEvt._code);
        if (petInfo == null)
            return;

        if (_Parent._IsCompleteCondition)
            return;

        if (_Parent._FirstCompleteCode != 0 &&
            _Parent._FirstCompleteCode != petInfo._petCode )
        {
            return;
        }

        // The pet's _petGrade is the value Interaction filters on.
        Interaction(petInfo._petGrade);
    }

    protected override void Interaction(int code)
    {
        // The filter is skipped when it is All or when the pet's grade is 1, so pets of grade 1
        // always count.
        if( PetEnchantGrade.All != _enchant && 1 != code )
        {
            /*  code는 펫 등급 정보 1 ~ 5까지의 정보가 넘어옴 - 일반은 0(DB에서는 1)         Type 값     code값
             *  0일때                                                                       All         0
             *  1일때                                                                       Grade_2     1
             *  2일때                                                                       Grade_3     2
             *  3일때                                                                       Grade_4     3
             *  4일때                                                                       Grade_5     4
            */

            int convertCode = 0;
            // The filter value plus one is the grade that must match. Example: Grade_2 (1) needs
            // grade 2, and Grade_5 (4) needs grade 5.
            if ((int)_enchant > 0)
            {
                convertCode = ((int)_enchant + 1);
            }
            else
            {
                convertCode = 0;
            }

            if (code != convertCode)
                return;
        }
        
        // A matching enchant adds one to progress, capped at _CompleteValue, followed by the
        // completion check and _UpdateFunc as in the other functors.
        if (_Parent._CompleteValue > _Parent._CurrentProgress)
        {
            _Parent._CurrentProgress = _Parent._CurrentProgress + 1;
        }

        if (_Parent._CompleteValue <= _Parent._CurrentProgress)
        {
            _Parent.SetCondition(1);
        }

        if (_UpdateFunc != null)
        {
            _UpdateFunc();
        }
    }

    public void SetPetEnchant(PetEnchantGrade type)
    {
        _enchant = type;
    }
}
