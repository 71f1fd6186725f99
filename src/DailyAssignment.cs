/*
 * Exposes one daily mission's settings, looked up by its code in the shared OBTARIX.DataTable
 * singleton, and builds the localized text that tells the player what to do. Init stores the
 * sequence number and code in the _seq and _code holders inherited from QuestBase. Every instance
 * property passes _Code to a matching static getter, which reads one named column of that row and
 * casts it to int. The static getters take the code as a parameter, so callers can read a mission
 * row without an instance. _MissionTargetMent picks a message template by the complete type and
 * fills it with the completion id and value.
 */
using UnityEngine;

public class DailyAssignment : QuestBase
{
    public DailyAssignment()
    {
    }

    public void Init(int seq, int code)
    {
        // Both values go into inherited holders through their _Value setters. Nothing is read from
        // the table here; lookups happen later, when a property is read.
        _seq._Value = seq;
        _code._Value = code;
    }

    #region 정보가져오기
    /// <summary>
    /// Each property below does a fresh table lookup on every read and nothing is cached, so
    /// reading one in a loop repeats the lookup each time.
    /// </summary>
    public int _MissionCatagory
    {
        get { return GetMissionCatagory(_Code); }
    }

    public int _MinNeedLevel
    {
        get { return GetMinNeedLevel(_Code); }
    }

    public int _MaxNeedLevel
    {
        get { return GetMaxNeedLevel(_Code); }
    }

    public int _CompleteType
    {
        get { return GetCompleteType(_Code); }
    }

    public int _CompleteId
    {
        get { return GetCompleteId(_Code); }
    }

    public int _CompleteValue
    {
        get { return GetCompleteValue(_Code); }
    }

    public int _RewardAccomplishment
    {
        get { return GetRewardAccomplishment(_Code); }
    }

    public int _RewardXp
    {
        get { return GetRewardXp(_Code); }
    }

    public int _RewardItemCode
    {
        get { return GetRewardItemCode(_Code); }
    }

    public int _RewardItemCount
    {
        get { return GetRewardItemCount(_Code); }
    }

    public int _NextMission
    {
        get { return GetNextMission(_Code); }
    }

    public int _NpcIconPathKey
    {
        get { return GetNpcIconPathKey(_Code); }
    }

    /// <summary>
    /// Returns the objective sentence for the current complete type. Building it reads
    /// _CompleteType once, then reads _CompleteId and _CompleteValue through further table lookups
    /// inside the chosen GetMent_ method.
    /// </summary>
    public string _MissionTargetMent
    {
        get
        {
            // Each case casts a Constants.CompleteMissionType member to int so it can match the
            // int column. A new completion type needs both a case here and a text method below.
            switch (_CompleteType)
            {
                case (int)Constants.CompleteMissionType.StageClear: return GetMent_ClearStage();
                case (int)Constants.CompleteMissionType.PartyStageClear: return GetMent_ClearStageByPartyPlay();
                case (int)Constants.CompleteMissionType.ItemDecompose: return GetMent_DecomposeItem();
                case (int)Constants.CompleteMissionType.ItemCombine: return GetMent_ComposeItem();
                case (int)Constants.CompleteMissionType.ItemEvolution: return GetMent_EvolutionItem();
                case (int)Constants.CompleteMissionType.ItemReinforce: return GetMent_StrengthenItem();
                case (int)Constants.CompleteMissionType.RuneCombine: return GetMent_ComposeRune();
                case (int)Constants.CompleteMissionType.PlayPvp: return GetMent_PlayPvp();
                case (int)Constants.CompleteMissionType.PlayInfinityMode: return GetMent_PlayInfinityMode();
                case (int)Constants.CompleteMissionType.PlayEvent: return GetMent_PlayBossRelay();
                case (int)Constants.CompleteMissionType.Fishing: return GetMent_Fishing();
                case (int)Constants.CompleteMissionType.ItemGet: return GetMent_GetItem();
            }

            // A complete type with no case here gives an empty string rather than an error.
            return string.Empty;
        }
    }

    #region 데일리 CompleteType에 따른 텍스트 정의
    private string GetMent_ClearStage()
    {
        // The template receives two replacement strings in this order: the name
        // LocalizationUtil.FindName returns for _CompleteId, then _CompleteValue as text. The
        // rewritten result comes back through _NewText.
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280101), new string[]{ LocalizationUtil.FindName(_CompleteId), _CompleteValue.ToString()});

        return newStr._NewText;
    }

    private string GetMent_ClearStageByPartyPlay()
    {
        // Same two-value shape as the solo stage text, with a different message template.
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280102), new string[] { LocalizationUtil.FindName(_CompleteId), _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_DecomposeItem()
    {
        // From here through the fishing text, each template receives only _CompleteValue, so
        // _CompleteId plays no part in those sentences.
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280103), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_ComposeItem()
    {
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280104), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_EvolutionItem()
    {
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280105), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_StrengthenItem()
    {
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280106), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_ComposeRune()
    {
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280107), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_PlayPvp()
    {
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280108), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_PlayInfinityMode()
    {
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280109), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_PlayBossRelay()
    {
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280110), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_Fishing()
    {
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280111), new string[] { _CompleteValue.ToString() });

        return newStr._NewText;
    }

    private string GetMent_GetItem()
    {
        // Unlike the other texts, the first value is the ItemName of the ItemTableInfo entry for
        // _CompleteId rather than a localization lookup.
        Constants.StringReplace newStr = new Constants.StringReplace(LocalizationUtil.GetMent(920280112), new string[] { ItemTableInfo.GetItemInfo(_CompleteId).ItemName, _CompleteValue.ToString() });

        return newStr._NewText;
    }
    #endregion
    #endregion

    #region Static GetData
    /// <summary>
    /// Every getter below reads one named column for the given row code and casts the result to
    /// int. Only the column name differs between them.
    /// </summary>
    public static int GetMissionCatagory(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "mission_catagory");
    }

    public static int GetMinNeedLevel(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "min_need_level");
    }

    public static int GetMaxNeedLevel(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "max_need_level");
    }

    public static int GetCompleteType(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "complete_type");
    }

    public static int GetCompleteId(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "complete_id");
    }

    public static int GetCompleteValue(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "complete_value");
    }

    /// <summary>
    /// The accomplishment reward comes from the get_cp column, so the property name and the column
    /// name do not match.
    /// </summary>
    public static int GetRewardAccomplishment(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "get_cp");
    }

    public static int GetRewardXp(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "get_xp");
    }

    public static int GetRewardItemCode(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "get_item");
    }

    public static int GetRewardItemCount(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "get_item_count");
    }

    public static int GetNextMission(int code)
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "next_mission");
    }

    public static int GetNpcIconPathKey(int code)
    {
        // This takes two lookups. The mission row's npc_icon column gives another row code, and
        // that row's icon_img_key is returned; for example, if npc_icon held 7, the result is the
        // icon_img_key of row 7.
        int npcIconCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "npc_icon");
        int npcIconPathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(npcIconCode, "icon_img_key");

        return npcIconPathKey;
    }
    #endregion

    public void Init(int seq, int code, int step, int flag1Progress)
    {
        _seq._Value = seq;
        _code._Value = code;
    }

    public void Reward()
    {
    }

    public void QuickMove()
    {
    }
}
