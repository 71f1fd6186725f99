/*
 * Gates and launches game features by content code. Each enum value is looked up in the OBTARIX
 * data table, and its "status" column is mapped to ContentStatus. TryExcuteContents then either
 * shows a refusal popup or dispatches to a per-feature handler that opens the matching window.
 * Most handlers add their own hero-level check, reading the threshold through LocalizationUtil or
 * the data table, and show a warning instead of opening when it fails. Optional args carry an item
 * object or unique code to the item handlers, and excuteAction runs only after a successful
 * dispatch.
 */
using UnityEngine;

public class ContentsExcuteManager : SingletonGameObjectBase<ContentsExcuteManager>
{
    /// <summary>
    /// The numeric values matter: _GetContentsStatus casts the table's status column straight to
    /// these members, so 0 is UnAvailable, 1 Available and 2 NotReady, while Error is only produced
    /// for values outside that range.
    /// </summary>
    public enum ContentStatus
    {
        UnAvailable,
        Available,
        NotReady,
        Error
    }

    /// <summary>
    /// Each member's value is the data table code of the row holding its status, so renumbering a
    /// member points it at a different row; a member with no row reads as status 0.
    /// </summary>
    public enum ContentsType
    {
        AppSecure_DetectProcess = 830110001,
        Square = 830110002,
        Infinity = 830110003,
        PVP = 830110004,
        BossRelay = 830110005,
        BossRaid = 830110006,
        ShowUserInfo = 830110007,
        GuildCreateChat = 830110008,
        FriendPvpPlatformCheck = 830110009,
        LearnSkill = 830110010,
        EquipSkill = 830110011,
        TransitionItem = 830110012,
        ExtractItem = 830110013,
        PostWindow = 830110014,
        ChangeOptionItem = 830110015,
        AlchemisticItem = 830110016,
        ForgeItem = 830110017,
        EvolutionItem = 830110018,
        DecomposeItem = 830110019,
        ComposeItem = 830110020,
        GachaShop = 830110021,
        AuctionShop = 830110022,
        CharecterWindow = 830110023,
        WorldMapWindow = 830110024,
        PetWindow = 830110025,
        AttendenceWindow = 830110026,
        SpecialAttendence = 830110027,
        ManageRune = 830110028,
        BuyRun = 830110029,
        ComposeRune = 830110030,
        Fishing = 830110031,
        FishingShop = 830110032,
        AsyncPvp = 830110033,
        CreateItemDesign = 830110034,
        FoundingGuild = 830110035,
        GuildRanking = 830110036,
        WeeklyDungeon = 830110037,
        FriendlyPvp = 830110038,
        PartyPlayDungeon = 830110039,
        SinglePlayDungeon = 830110040,
        FriendWindow = 830110041,
        QuestWindow = 830110042,
        AchieveWindow = 830110043,
        QuickMove = 830110044,
        GemShop = 830110045,
        ConsumableItemShop = 830110046,
        GoldShop = 830110047,
        PremiumShop = 830110048,
        Storage = 830110049,
        Costume = 830110050,
        DailyMission = 830110051,
        EnvironmentSetting = 830110052,
        Vip = 830110053,
        MakeShardeItem = 830110054,
        ReplayDungeon = 830110055,
        ConsumeStamina = 830110056,
        RequestFriendship = 830110057,
        DesignComposeRune = 830110058,
        SummonShop = 830110059,
    }

    // 입장 가능?
    public int _GetContentsStatus(ContentsType contentsType)
    {
        // A code with no row reports 0, which GetContentsStatus maps to UnAvailable, so the player
        // sees the unavailable popup rather than nothing.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode((int)contentsType) == false)
            return 0;

        // GetData returns the boxed column value and it is unboxed straight to int, so the
        // "status" column must hold Int32 values.
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)contentsType, "status");
    }
    
    public ContentStatus GetContentsStatus(ContentsType contentsType)
    {
        int status = _GetContentsStatus(contentsType);

        // Only 0 to 2 pass through unchanged; for example a stored 2 becomes NotReady, while 3, 7
        // or -1 all become Error.
        if (status >= (int)ContentStatus.UnAvailable && status <= (int)ContentStatus.NotReady)
            return (ContentStatus)status;

        return ContentStatus.Error;
    }

    public bool GetContentsAvailable(ContentsType contentsType)
    {
        // True only for Available; NotReady and Error both count as unavailable here.
        return GetContentsStatus(contentsType) == ContentStatus.Available ? true : false;
    }

    /// <summary>
    /// Returns true only when the status is Available and the type has a case in the second switch.
    /// That includes cases with an empty body and handlers that return early on a failed level
    /// check, so true means dispatched, not that a window opened. disableAction reaches only the
    /// refusal popups; args reach only the compose, decompose, evolve, enchant, option-change and
    /// Vip handlers.
    /// </summary>
    public bool TryExcuteContents(ContentsType contentsType, System.Action excuteAction = null, System.Action disableAction = null, params object[] args)
    {
        ContentStatus contentStatus = GetContentsStatus(contentsType);

        switch (contentStatus)
        {
            case ContentStatus.UnAvailable:
                {
                    // disableAction fills the same SystemPopupInfo action slot that GetData in the
                    // data table fills with Application.Quit, with a single OK button.
                    var confirmArgs = new SystemPopupInfo(Constants.MessageSystemId.Contents.UnAvailableContent_920801007, disableAction, UISystemPopUp.ButtonTextCode.OK);
                    UISystemPopUp.Show(confirmArgs, false);
                }
                return false;

            case ContentStatus.Available:
                break;

            case ContentStatus.NotReady:
                {
                    // NotReady uses a different message from UnAvailable but the same
                    // disableAction wiring and also returns false.
                    var confirmArgs = new SystemPopupInfo(Constants.MessageSystemId.Contents.UnMatchConditionContent_920101001, disableAction, UISystemPopUp.ButtonTextCode.OK);
                    UISystemPopUp.Show(confirmArgs, false);
                }
                return false;

            // Error reaches here and fails silently: no popup is shown and disableAction is not
            // run.
            default:
                return false;
        }

        // This switch runs only for Available content; a value with no case below falls to the
        // default and returns false without running excuteAction.
        switch (contentsType)
        {
            case ContentsType.AppSecure_DetectProcess: break;
            case ContentsType.Square: break;
            case ContentsType.Infinity: Infinity(); break;
            case ContentsType.PVP: Pvp(); break;
            case ContentsType.BossRelay: BossRelay(); break;
            case ContentsType.BossRaid: break;
            case ContentsType.ShowUserInfo: break;
            case ContentsType.GuildCreateChat: break;
            case ContentsType.FriendPvpPlatformCheck: break;
            case ContentsType.LearnSkill: EquipSkill(); break;       //EquipSkill과 동일동작.
            case ContentsType.EquipSkill: EquipSkill(); break;
            case ContentsType.TransitionItem: break;
            case ContentsType.ExtractItem: break;
            case ContentsType.PostWindow: SingletonGameObjectBase<PostManager>.Instance.EnterPostBox(); break;
            case ContentsType.ChangeOptionItem: ItemOptionChange(args); break;
            case ContentsType.AlchemisticItem: UIEquipAlchemy.Create(); break;
            case ContentsType.ForgeItem: ItemEnchant(args); break;
            case ContentsType.EvolutionItem: EvolutionItem(args); break;
            case ContentsType.DecomposeItem: DecomposeItem(args); break;
            case ContentsType.ComposeItem: ComposeItem(args); break;
            case ContentsType.GachaShop: UICashShop.Create(UICashShop.CashShopTabType.EquipMent, null); break;
            case ContentsType.AuctionShop: break;
            case ContentsType.CharecterWindow: UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip); break;
            case ContentsType.WorldMapWindow: SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(SingletonGameObjectBase<StageManager>.Instance.GetMaxStageCode(false), null); break;
            case ContentsType.PetWindow: PetManager.OpenUIPetInfo(); break;
            case ContentsType.AttendenceWindow: break;
            case ContentsType.SpecialAttendence: break;
            case ContentsType.ManageRune: RuneManage(); break;
            case ContentsType.BuyRun: BuyRune(); break;
            case ContentsType.ComposeRune: GetOrCreateRuneInven().OpenCompose(); break;
            case ContentsType.Fishing: break;
            case ContentsType.FishingShop: break;
            case ContentsType.AsyncPvp: AsyncPvp(); break;
            case ContentsType.CreateItemDesign:
                // Creation is skipped when a rune create shop container already exists, so a
                // second call while it is open creates nothing, yet excuteAction still runs.
                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCreateShop.GetDefaultName()) == false)
                {
                    UIRuneCreateShop.Create();
                }
                break;
            case ContentsType.FoundingGuild: break;
            case ContentsType.GuildRanking: break;
            case ContentsType.WeeklyDungeon: break;
            case ContentsType.FriendlyPvp: FriendlyPvp(); break;
            case ContentsType.PartyPlayDungeon: break;
            case ContentsType.SinglePlayDungeon: break;
            case ContentsType.FriendWindow: UIFriend.Create(UIFriend.FriendState.Friend); break;
            case ContentsType.QuestWindow:
                // The quest window opens only when QuestManager reports something to show;
                // otherwise a fade-out warning appears, and the method still returns true.
                if (SingletonGameObjectBase<QuestManager>.Instance.IsExistShowUI() == true)
                {
                    UIQuest.Create();
                }
                else
                {
                    UISystemFadeOutPopUp.Warning(920803001);
                }
                break;
            case ContentsType.AchieveWindow: UIAchieve.Create(UIAchieve.AchieveTabState.Noraml); break;
            case ContentsType.QuickMove: SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.QuickMove); break;
            case ContentsType.GemShop: UICashShop.Create(UICashShop.CashShopTabType.Gem, null); break;
            case ContentsType.SummonShop: BuySummon(); break;
            case ContentsType.ConsumableItemShop: UICashShop.Create(UICashShop.CashShopTabType.Expend, null); break;
            case ContentsType.GoldShop: UICashShop.Create(UICashShop.CashShopTabType.Gold, null); break;
            case ContentsType.PremiumShop: break;
            case ContentsType.Storage: UICharacterState.Create(UICharacterState.LeftState.ShowStorage, InventoryCategory.Equip); break;
            case ContentsType.Costume: break;
            case ContentsType.DailyMission: UIDailyMission.Create(); break;
            case ContentsType.EnvironmentSetting: break;
            // Vip unboxes args[0] as int, so this case requires at least one argument holding an
            // Int32.
            case ContentsType.Vip: UIVip.Create((int)args[0]); break;
            case ContentsType.MakeShardeItem: MakeShardeItem(); break;
            case ContentsType.ReplayDungeon: ReplayDungeon(); break;
            case ContentsType.ConsumeStamina: BuyStamina(); break;
            case ContentsType.RequestFriendship: RequestFriendship(); break;
            case ContentsType.DesignComposeRune: GetOrCreateRuneInven().OpenDesignCompose(); break;
            default: return false;
        }

        // excuteAction runs as soon as the handler returns, without waiting for the server
        // callbacks that EquipSkill, Pvp and FriendlyPvp register, and it is never run on a false
        // path.
        GameUtil.SafeCallAction(ref excuteAction);
        return true;
    }

    // 열려 있는 룬 인벤을 찾고 없으면 생성
    UIRuneInven GetOrCreateRuneInven()
    {
        // Reusing an already open rune inventory, found by its default container name, lets
        // ManageRune, ComposeRune and DesignComposeRune switch views instead of creating a
        // duplicate; Create(true) is reached only when none is open.
        UIRuneInven runeInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());

        if (runeInven == null)
        {
            runeInven = UIRuneInven.Create(true);
        }

        return runeInven;
    }

    //합성하기
    void ComposeItem(params object[] args)
    {
        // The required level comes from LocalizationUtil and is converted with Convert.ToInt32,
        // then compared with the first entry of the hero's level list; a hero below it gets a
        // warning and nothing opens.
        int needLevel = System.Convert.ToInt32(LocalizationUtil.GetValue(Constants.MessageSystemId.Contents.ComposeItemLevel_800204005));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.ComposeItemLevel_920818005);
            return;
        }
        // A null array opens the general level-up window. TryExcuteContents called without extra
        // args passes an empty array, not null, and an empty array falls into the else branch,
        // where nothing opens.
        if (args == null)
        {
            UIEquipLevelUp.Create();
        }
        else
        {

            if (args.Length > 0)
            {
                // args[0] must be an EquipmentItem object; anything else becomes null through the
                // as cast, and the method returns without a message.
                EquipmentItem itemInfo = args[0] as EquipmentItem;

                if (itemInfo == null)
                {
                    return;
                }

                // A composable item below MaxLevel gets a confirm message and then the level-up
                // window for that item, for example level 4 with MaxLevel 5. At MaxLevel, or when
                // the item is not composable, a distinct warning is shown instead.
                if (itemInfo._ItemTableInfo.ComposeAble == true)
                {
                    if (itemInfo._Level < itemInfo._ItemTableInfo.MaxLevel)
                    {
                        UISystemFadeOutPopUp.Confirm(Constants.MessageSystemId.Contents.ComposUpgradelevelm_920852101);
                        UIEquipLevelUp.Create(itemInfo);
                    }
                    else
                    {
                        UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.ComposeItemMax_920848002);
                    }

                }
                else
                {
                    UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.ComposeItemNotPossible_920848001);
                }

            }
        }
    }

    //분해하기
    void DecomposeItem(params object[] args)
    {
        // Ignores args and always opens the general decompose window.
        UIEquipDecompose.Create();
    }

    //진화
    void EvolutionItem(params object[] args)
    {
        int needLevel = System.Convert.ToInt32(LocalizationUtil.GetValue(Constants.MessageSystemId.Contents.EquipmentLevel_800204004));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.Evolution_920818004);
            return;
        }

        // Unlike ComposeItem, both null and empty args open the general evolve window here.
        if (args == null || args.Length == 0)
        {
            UIEquipEvolve.Create();
        }
        else
        {
            if (args.Length > 0)
            {
                // Here args[0] is a unique code string, not an item object; the explicit cast
                // throws InvalidCastException if it holds another type.
                string uniCode = (string)args[0];

                // The item is resolved from the hero's items through ItemManager; an unknown code
                // or a non-equipment item returns silently.
                EquipmentItem itemInfo = ItemManager.Instance.GetItem(CharacterManager.Instance._HeroSeq, uniCode) as EquipmentItem;

                if (itemInfo == null)
                {
                    return;
                }

                // A positive evolve item code marks the item as evolvable; zero or less shows the
                // not-possible warning.
                if (itemInfo._ItemTableInfo.GetEvolveItemCode > 0)
                {
                    if(SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UIEquipEvolve.GetDefaultName()))
                    {
                        //백 스텝에 중복으로 쌓여진 경우가 있어서 체크하고 UI 삭제 추가
                        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIEquipEvolve.GetDefaultName());
                    }

                    UIEquipEvolve.Create(itemInfo._ItemSerialCode, false);
                }
                else
                {
                    UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.EvolutionNotPossible_920848003);
                }
            }
        }
    }

    //스킬
    void EquipSkill()
    {
        // Skill data is requested from the server first, and the skill window opens on its Equip
        // tab only when the request succeeds; on failure nothing is shown.
        ProtocolManager.Instance.skillProtocol.RequestInformSkills(CharacterManager.Instance._HeroSeq, (isSuccess) =>
            {
                if (isSuccess == true)
                {
                    UISkillMain.Create(UISkillMain.Tap.Equip);
                }
            });
    }

    //주얼
    void MakeShardeItem()
    {
        //조각 생산 UI가 존재하는지.
        bool isExistPieceProducedUI = SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPieceProducedItem.GetDefaultName());

        // Returns early if the piece-production UI is already open, so a second call creates no
        // copy and leaves _newBadge untouched.
        if (isExistPieceProducedUI == true)
        {
            return;
        }

        // The UIControlManager transform is only null-checked; the new UI is parented to the
        // character state window instead.
        Transform ui_LayerPopup = SingletonGameObjectBase<UIControlManager>.Instance.transform;

        if (ui_LayerPopup == null)
        {
            return;
        }

        UICharacterState uiCharacterState = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICharacterState.GetDefaultName()) as UICharacterState;

        // An open character state window is required as the parent; without one the method returns
        // and nothing opens.
        if (uiCharacterState == null)
        {
            return;
        }

        // _newBadge is cleared only after every early return has been passed, so it changes only
        // when the UI is actually created.
        ItemEquipCraft.Instance._newBadge = false;
        UIPieceProducedItem.Create(uiCharacterState.transform);
    }

    /// <summary>
    /// 리플레이로 바로 중지시킴.
    /// </summary>
    void ReplayDungeon()
    {        
        SingletonGameObjectBase<FieldPlayManager>.Instance.LeaveStage();
        SingletonGameObjectBase<FieldPlayManager>.Instance.RetryStage();
    }

    void BuyStamina()
    {

    }

    void RequestFriendship()
    {

    }


    void FriendlyPvp() 
    {
        // The target is the player currently held by OtherPlayerManager; with none held, or with
        // no puppet found for that player in ChannelActManager, the method returns with no
        // message.
        if (OtherPlayerManager.Instance._OtherPlayer == null)
        {
            return;
        }

        Player targetPlayer = OtherPlayerManager.Instance._OtherPlayer;
        Puppet targetPuppet = ChannelActManager.Instance.GetPuppet(targetPlayer);

        if (targetPuppet == null)
        {
            return;
        }

        // The threshold is read straight from the data table, code 800204009, column "value". The
        // unbox to float requires that column to hold Single, and Pvp reads the same code through
        // LocalizationUtil instead.
        int needLevel = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204009, "value"));

        // Both sides must reach the threshold: the hero on its Normal level data and the target on
        // its _Level. A hero below it gets a fade-out warning; a target below it gets an OK popup.
        if (CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.FriendlyPvpCharacterLevel_920818011);
            return;
        }

        if (targetPlayer._Level < needLevel)
        {
            UISystemPopUp.Show(new SystemPopupInfo(Constants.MessageSystemId.Contents.FriendlyPvpTargetLevel_920869002,
                                                        null,
                                                        UISystemPopUp.ButtonTextCode.OK
                                                        ), false);
            return;
        }

        // The invite is sent only after a PvP URL arrives; the lambda captures targetPlayer and
        // targetPuppet, so the name and puppet sequence are read when the reply comes.
        ProtocolManager.Instance.channelUrlProtocol.RequestPvpUrl((isSuccessURLReceive) =>
        {
            if (isSuccessURLReceive == true)
            {
                PVPSystem.FriendPVPReceiver.OnPVPInvite(targetPlayer.name, targetPuppet._Info._Sequence);
            }
        });
    }

    void Pvp()
    {
        // This is the same level gate used by AsyncPvp, Infinity, BossRelay, RuneManage and
        // BuyRune: the threshold is parsed from LocalizationUtil, compared with the hero's first
        // level entry, and a feature-specific warning is shown on failure.
        int needLevel = System.Convert.ToInt32(LocalizationUtil.GetValue(800204009));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.PVP_920818011);
        }
        else
        {
            // PvP info is fetched from the server before the window opens, and UIPvp is created
            // only on success.
            ProtocolManager.Instance.modeProtocol.RequestInformPVP((isSuccess) =>
            {
                if (isSuccess == true)
                {
                    UIPvp.Create(null);
                }
            });
        }
    }

    void AsyncPvp() //Async pvp
    {
        int needLevel = System.Convert.ToInt32(LocalizationUtil.GetValue(Constants.MessageSystemId.Contents.AsyncPvp_800204020));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.AsyncPvp_920818022);
        }
        else
        {
            UIAsyncPvp.Create(AsyncPvpInfo.InfoType.Challenge);
        }
    }

    void Infinity()
    {
        int needLevel = System.Convert.ToInt32(LocalizationUtil.GetValue(800204008));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.Infinity_920818010);
        }
        else
        {
            ModeInfinityManager.Instance._UIInfinityController.EnterInfinity();
        }
    }

    void BossRelay()
    {
        int needLevel = System.Convert.ToInt32(LocalizationUtil.GetValue(800204007));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.BossRelay_920818009);
        }
        else
        {
            var bossRelayManager = ModeBossRelayManager.Instance;

            bossRelayManager._UIBossRelayController.EnterBossRelay();
        }

    }

    void RuneManage()
    {
        int needLevel = System.Convert.ToInt32(LocalizationUtil.GetValue(800204006));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.RuneManage_920818006);
        }
        else
        {
            // Reuses an open rune inventory when there is one and switches it to the equip info
            // view.
            GetOrCreateRuneInven().OpenEquipInfo();
        }
    }

    void BuyRune()
    {
        // Uses the same threshold code as RuneManage but shows its own warning.
        int needLevel = System.Convert.ToInt32(LocalizationUtil.GetValue(800204006));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.BuyRune_920818008);
        }
        else
        {
            UICashShop.Create(UICashShop.CashShopTabType.Rune, null);
        }
    }

    void BuySummon()
    {
        // SummonShop has no level check and opens the cash shop on the Pet tab.
        UICashShop.Create(UICashShop.CashShopTabType.Pet, null);
    }

    void ItemEnchant(object[] args)
    {        
        // Unlike most handlers, the threshold comes directly from the data table, code 800204003,
        // column "value", and is unboxed as float.
        int needLevel = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204003, "value"));

        if (CharacterManager.Instance._Hero._Info._Levels[0]._Value < needLevel)
        {
            UISystemFadeOutPopUp.Warning(Constants.MessageSystemId.Contents.ItemEnchant_920818003);
        }
        else
        {
            string uniCode = string.Empty;

            if (args.Length > 0)
            {
                uniCode = (string)args[0];
            }

            // With no args, uniCode stays empty and Create receives ("", true); with a code it
            // receives (code, false), so the flag is true exactly when no code was supplied.
            UIEquipEnchant.Create(uniCode, uniCode.Length <= 0);
        }
    }

    void ItemOptionChange(object[] args)
    {
        // Option change needs a specific item: an empty array or an empty unique code returns with
        // no message and no window, while TryExcuteContents still reports true.
        if (args.Length <= 0)
        {
            return;
        }

        string eupUni = (string)args[0];

        if (eupUni.Length <= 0)
        {
            return;
        }

        UIItemOptionChange.Create(eupUni);
    }
}
