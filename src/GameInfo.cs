/*
 * Holds process-wide game state as a singleton: the login flag, version and user info, control and
 * auto-play settings, play type, difficulty and pause time. The currency methods write gold, hero
 * coin and powder into the hero held by CharacterManager and gems into _userInfo. They record
 * positive gold gains with AchievementManager and then refresh the property UI. Auto-play toggling
 * sets an actor's sight status and state, and for the hero also the auto-play type and
 * Time.timeScale, depending on the scene type. It also builds placeholder lobby characters and a
 * playing hero with default items and skills, and opens quit and review popups behind flags that
 * block repeats.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Constants;

/// <summary>
///  로그인, 계정등 게임정보 관리
/// </summary>

public class GameInfo : SingletonBase<GameInfo>
{
    /// <summary>
    /// Creates version and user info, runs the user's environment setup on the new UserInfo, then
    /// picks the language suffix and clears the popup and rooted-device flags.
    /// </summary>
    private GameInfo()
    {
        // 모바일
        _versionInfo = new VersionInfo();

        // 로컬
        _userInfo = new UserInfo();
        _userInfo.InitEnvirionmentSetting();

        // 로컬+모바일
        SetLoacalSuffix();
        _isShowQuitPopup = false;

        _isShowMoveReviewPopup = false;

        _IsRootingDevice = false;
    }

    // 로그인을 하였는지 체크합니다.
    public bool _IsLogin
    {
        get;
        protected set;
    }

    public VersionInfo _versionInfo
    {
        get;
        private set;
    }

    public UserInfo _userInfo
    {
        get;
        private set;
    }

    /// <summary>
    /// ChangePlayerControlType cycles this through None, ScreenTouch and MoveController.
    /// </summary>
    public GameControlType _ControlTtype;

    /// <summary>
    /// Both ToggleAutoPlay overloads write this. The Player overload writes it only when the actor
    /// is the hero.
    /// </summary>
    public AutoPlayType _autoPlayType;
    public bool _autoUseSkill;
    public bool _autoUsePotion;

    // 플레이 구간을 정의합니다.
    public GamePlayType _GamePlayType;

    // 난이도를 세팅합니다.
    public GameDifficulty _GameDifficulty;

    // 루팅된 단말기인지 체크합니다.
    public bool _IsRootingDevice
    {
        get;
        protected set;
    }

    // 백그라운드로 진입시간 보관
    public bool _InitPauseTime
    {
        get;
        protected set;
    }

    public DateTime _PauseTime
    {
        get;
        protected set;
    }

    /// <summary>
    /// 게임 월드 타입
    /// </summary>
    public FieldPlayType _FieldPlayType;


    public QualityType _QualityType = QualityType.High;

    /// <summary>
    /// -10 marks a value not yet read. The matching property swaps it for the table value on first
    /// access. If the table itself holds -10, the lookup repeats on every read.
    /// </summary>
    private float _increaseCriProbByFireDot = -10f;
    private float _decreaseDmgReduceByBleeding = -10f;

    public bool _useRedirectWhileSkill = true;

    /// <summary>
    /// Applied as Time.timeScale when auto-play is switched on for the hero.
    /// </summary>
    private float _autoPlaySpeed = 1f;
    public int _autoPlaySpeedLevel = 1;

    /// <summary>
    /// Reads the "value" column of table row 800193002 on first use and caches it in the private
    /// field.
    /// </summary>
    public float _IncreaseCriProbByFireDot
    {
        get
        {
            if (_increaseCriProbByFireDot == -10f)
                _increaseCriProbByFireDot = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800193002, "value");
            return _increaseCriProbByFireDot;
        }
    }

    /// <summary>
    /// Same lazy pattern as the fire-dot property, using table row 800193001.
    /// </summary>
    public float _DecreaseDmgReduceByBleeding
    {
        get
        {
            if (_decreaseDmgReduceByBleeding == -10f)
                _decreaseDmgReduceByBleeding = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800193001, "value");
            return _decreaseDmgReduceByBleeding;
        }
    }

    public int _PortalTableCode
    {
        get;
        set;
    }

    public void SetLogin(bool isLogin)
    {
        _IsLogin = isLogin;
    }

    /// <summary>
    /// 구입 가능 유무 체크
    /// </summary>
    /// <param name="gold"></param>
    /// <param name="gem"></param>
    /// <param name="heroCoin"></param>
    /// <returns></returns>
    public bool IsPossiblePurchase(int gold, int gem = 0, int heroCoin = 0)
    {
        // With no hero, every purchase counts as affordable and no popup is shown.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
            return true;

        CharacterInfo characterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
        // Gold and hero coin are checked on the hero's CharacterInfo and gems on _userInfo, and
        // all three must be covered. For example, a gold cost of 500 with 400 on hand fails even
        // when gem is 0.
        if (characterInfo._Gold._Value >= gold
            && characterInfo._HeroCoin._Value >= heroCoin
            && _userInfo._Gem._Value >= gem)
        {
            return true;
        }

        // 골드샵 팝업
        UISystemPopUp.ShowNotEnoughGold( () => { UICashShop.PopupGoldShop(); } );
        // Reached on any shortfall, after the not-enough-gold popup with its gold shop callback
        // has opened, whichever currency was short.
        return false;
    }



    #region LobbyCharacter

    /// <summary>
    /// Clears the lobby list and adds four fixed characters: Knight, Archer, Wizard and Hammerlin.
    /// They get sequences 1 to 4, Normal level 1, the other level slot 0, and four starting
    /// equipment codes each.
    /// </summary>
    public void InitTempCharacter()
    {
        // 림시 로비 캐릭터
        SingletonBase<LobbyCharacterManager>.Instance.ClearCharacterList();

        Constants.LobbyCharacterInfo lobbyCharacterInfo;

        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 1;
        lobbyCharacterInfo._HeroClassCode = (int)HeroClassCode.Knight;
        // Two slots indexed by LevelType. The loop zeroes both before Normal is set to 1.
        lobbyCharacterInfo._Levels = new int[2];
        for (int i = 0; i < lobbyCharacterInfo._Levels.Length; i++)
            lobbyCharacterInfo._Levels[i] = 0;
        lobbyCharacterInfo._Levels[(int)LevelType.Normal] = 1;
        lobbyCharacterInfo._Name = "Knight";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(101010001);
        lobbyCharacterInfo._EquipItemList.Add(101020001);
        lobbyCharacterInfo._EquipItemList.Add(101030001);
        lobbyCharacterInfo._EquipItemList.Add(101040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);

        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 2;
        lobbyCharacterInfo._HeroClassCode = (int)HeroClassCode.Archer;
        lobbyCharacterInfo._Levels = new int[2];
        for (int i = 0; i < lobbyCharacterInfo._Levels.Length; i++)
            lobbyCharacterInfo._Levels[i] = 0;
        lobbyCharacterInfo._Levels[(int)LevelType.Normal] = 1;
        lobbyCharacterInfo._Name = "Archer";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(102010001);
        lobbyCharacterInfo._EquipItemList.Add(102020001);
        lobbyCharacterInfo._EquipItemList.Add(102030001);
        lobbyCharacterInfo._EquipItemList.Add(102040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);

        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 3;
        lobbyCharacterInfo._HeroClassCode = (int)HeroClassCode.Wizard;
        lobbyCharacterInfo._Levels = new int[2];
        for (int i = 0; i < lobbyCharacterInfo._Levels.Length; i++)
            lobbyCharacterInfo._Levels[i] = 0;
        lobbyCharacterInfo._Levels[(int)LevelType.Normal] = 1;
        lobbyCharacterInfo._Name = "Wizard";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(103010001);
        lobbyCharacterInfo._EquipItemList.Add(103020001);
        lobbyCharacterInfo._EquipItemList.Add(103030001);
        lobbyCharacterInfo._EquipItemList.Add(103040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);

        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 4;
        lobbyCharacterInfo._HeroClassCode = (int)HeroClassCode.Hammerlin;
        lobbyCharacterInfo._Levels = new int[2];
        for (int i = 0; i < lobbyCharacterInfo._Levels.Length; i++)
            lobbyCharacterInfo._Levels[i] = 0;
        lobbyCharacterInfo._Levels[(int)LevelType.Normal] = 1;
        lobbyCharacterInfo._Name = "Hammerlin";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(104010001);
        lobbyCharacterInfo._EquipItemList.Add(104020001);
        lobbyCharacterInfo._EquipItemList.Add(104030001);
        lobbyCharacterInfo._EquipItemList.Add(104040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);
    }

    /// <summary>
    /// 플레이 캐릭터 정보 초기화
    /// </summary>
    /// <param name="seq"></param>
    /// <param name="itemCodes"></param>
    public void SetTempPlayingCharacter(int seq, int[] itemCodes = null, int[] skillCodes = null)
    {
        // Copies sequence, class, both levels and name from the lobby character with this seq, so
        // GetLobbyCharacter(seq) must find one (InitTempCharacter adds sequences 1 to 4). Gold is
        // fixed at 300000.
        CharacterInfo characterInfo;
        characterInfo = new CharacterInfo();
        characterInfo._Sequence = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._Sequence;
        characterInfo._CharacterClassCode = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._HeroClassCode;
        characterInfo._Levels = new Constants.ProtectedInt[2];
        characterInfo._Levels[(int)LevelType.Normal]._Value = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._Levels[(int)LevelType.Normal];
        characterInfo._Levels[(int)LevelType.Paragon]._Value = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._Levels[(int)LevelType.Paragon];
        characterInfo._Name = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._Name;
        characterInfo._Gold._Value = 300000;
        // Must run before InitItems, which finds the inventory and equipped parts through
        // CharacterManager._HeroSeq.
        SingletonGameObjectBase<CharacterManager>.Instance.SetHeroSeq(characterInfo._Sequence);

        // items
        InitItems(characterInfo._CharacterClassCode, itemCodes);

        // skill
        Dictionary<int, CharacterSkill> dicCharacterSkill = new Dictionary<int, CharacterSkill>();
        CharacterSkill characterSkill;
        // Given skill codes are numbered by position: skill i gets sequence and slot i+1 and
        // required level 1, and all are equipped. Sequences are therefore unique, so
        // Dictionary.Add does not hit a duplicate key.
        if (skillCodes != null)
        {
            for (int i = 0; i < skillCodes.Length; ++i)
            {
                characterSkill = new CharacterSkill(i + 1, skillCodes[i], 1, i + 1);
                characterSkill.SetEquip(true);
                dicCharacterSkill.Add(characterSkill._Sequence, characterSkill);
            }
        }
        else
        {
            // 서버에서 정보를 제공하기 전까진 사용.
            int skillCode;
            // Without codes, each known class gets a fixed list of five skills at required level
            // 1. An unmatched class leaves both arrays null, and the hero gets an empty skill
            // dictionary.
            int[] skillCodes_TEMP = null;
            int[] requireLevel_TEMP = null;
            switch ((HeroClassCode)characterInfo._CharacterClassCode)
            {
                case HeroClassCode.Knight:
                    skillCodes_TEMP = new int[5] { 321100001, 321106001, 321105001, 321104001, 321107001 };
                    requireLevel_TEMP = new int[5] { 1, 1, 1, 1, 1 };
                    break;
                case HeroClassCode.Archer:
                    skillCodes_TEMP = new int[5] { 322100001, 322100001, 322104001, 322105001, 322106001 };
                    requireLevel_TEMP = new int[5] { 1, 1, 1, 1, 1 };
                    break;
                case HeroClassCode.Wizard:
                    skillCodes_TEMP = new int[5] { 323100001, 323100001, 323101001, 323103001, 323107001 };
                    requireLevel_TEMP = new int[5] { 1, 1, 1, 1, 1 };
                    break;
                case HeroClassCode.Hammerlin:
                    skillCodes_TEMP = new int[5] { 324100001, 324100001, 324101001, 324103001, 324107001 };
                    requireLevel_TEMP = new int[5] { 1, 1, 1, 1, 1 };
                    break;
            }

            if (skillCodes_TEMP != null)
            {
                for (int i = 0; i < 5; ++i)
                {
                    skillCode = i + 1;
                    characterSkill = new CharacterSkill(skillCode, skillCodes_TEMP[i], requireLevel_TEMP[i], skillCode);
                    characterSkill.SetEquip(true);
                    dicCharacterSkill.Add(characterSkill._Sequence, characterSkill);
                }
            }
        }

        // The hero is created from characterInfo, and then its skill list is registered under the
        // same sequence.
        SingletonGameObjectBase<CharacterManager>.Instance.CreateHero(characterInfo);
        SingletonBase<CharacterSkillManager>.Instance.SetSkillList(characterInfo._Sequence, dicCharacterSkill);

    }

    /// <summary>
    /// Equips the class's default weapon, sub weapon, helmet and armor on the current hero, one per
    /// slot. An unmatched class leaves all codes 0, so nothing is added.
    /// </summary>
    public void InitItems(int classCode, int[] itemCodes)
    {
        // 서버에서 받지못했다면 테스트 아이템 입힘
        CharacterInventory characterInven = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // A null inventory only skips SetInvenCode. The item creation below still runs.
        if (characterInven != null)
            characterInven.SetInvenCode();
        EquipmentItem equipItem = null;

        // Six entries are allocated, but only the first four are filled and checked.
        int[] temp_itemCodes = new int[6];
        // 아이템 목록
        switch ((Constants.HeroClassCode)classCode)
        {
            case Constants.HeroClassCode.Knight:
                temp_itemCodes[0] = 101010001;
                temp_itemCodes[1] = 101020001;
                temp_itemCodes[2] = 101030001;
                temp_itemCodes[3] = 101040001;
                break;
            case Constants.HeroClassCode.Archer:
                temp_itemCodes[0] = 102010001;
                temp_itemCodes[1] = 102020001;
                temp_itemCodes[2] = 102030001;
                temp_itemCodes[3] = 102040001;
                break;
            case Constants.HeroClassCode.Wizard:
                temp_itemCodes[0] = 103010001;
                temp_itemCodes[1] = 103020001;
                temp_itemCodes[2] = 103030001;
                temp_itemCodes[3] = 103040001;
                break;
            case Constants.HeroClassCode.Hammerlin:
                temp_itemCodes[0] = 104010001;
                temp_itemCodes[1] = 104020001;
                temp_itemCodes[2] = 104030001;
                temp_itemCodes[3] = 104040001;
                break;
        }

        // A slot gets an item only when the class supplied a code and GetEquipParts reports
        // nothing in that part, so an already equipped part is left as it is.
        if (temp_itemCodes[0] > 0)
        {
            if (SingletonBase<ItemManager>.Instance.GetEquipParts(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, EquipmentParts.Weapon) == null)
            {
                TempItemInfo tempInfo = SingletonBase<ItemManager>.Instance.GetRandomItemInfo("testItemt_0", temp_itemCodes[0], temp_itemCodes[0], 1, true);
                equipItem = SingletonBase<ItemManager>.Instance.CreateItem(tempInfo) as EquipmentItem;
                SingletonBase<ItemManager>.Instance.AddItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, equipItem, InventoryCategory.CharacterEquip);
            }
        }

        if (temp_itemCodes[1] > 0)
        {
            if (SingletonBase<ItemManager>.Instance.GetEquipParts(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, EquipmentParts.SubWeapon) == null)
            {
                TempItemInfo tempInfo = SingletonBase<ItemManager>.Instance.GetRandomItemInfo("testItemt_1", temp_itemCodes[1], temp_itemCodes[1], 1, true);
                equipItem = SingletonBase<ItemManager>.Instance.CreateItem(tempInfo) as EquipmentItem;
                SingletonBase<ItemManager>.Instance.AddItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, equipItem, InventoryCategory.CharacterEquip);
            }
        }

        if (temp_itemCodes[2] > 0)
        {
            if (SingletonBase<ItemManager>.Instance.GetEquipParts(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, EquipmentParts.Helmet) == null)
            {
                TempItemInfo tempInfo = SingletonBase<ItemManager>.Instance.GetRandomItemInfo("testItemt_2", temp_itemCodes[2], temp_itemCodes[2], 1, true);
                equipItem = SingletonBase<ItemManager>.Instance.CreateItem(tempInfo) as EquipmentItem;
                SingletonBase<ItemManager>.Instance.AddItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, equipItem, InventoryCategory.CharacterEquip);
            }
        }

        if (temp_itemCodes[3] > 0)
        {
            if (SingletonBase<ItemManager>.Instance.GetEquipParts(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, EquipmentParts.Armor) == null)
            {
                TempItemInfo tempInfo = SingletonBase<ItemManager>.Instance.GetRandomItemInfo("testItemt_3", temp_itemCodes[3], temp_itemCodes[3], 1, true);
                equipItem = SingletonBase<ItemManager>.Instance.CreateItem(tempInfo) as EquipmentItem;
                SingletonBase<ItemManager>.Instance.AddItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, equipItem, InventoryCategory.CharacterEquip);
            }
        }
    }
    #endregion


    #region GameInfo
    /// <summary>
    /// Set while the quit dialog is up so a second call does not open another one.
    /// </summary>
    private bool _isShowQuitPopup;
    /// <summary>
    /// Set while the review popup is shown. Both of its buttons clear it.
    /// </summary>
    private bool _isShowMoveReviewPopup;

    /// <summary>
    /// A Korean system language sets "_kr". Any other language leaves _localSuffix null, and
    /// GetLocalKey then returns the text unchanged, because concatenating null adds nothing.
    /// </summary>
    private void SetLoacalSuffix()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                _localSuffix = "_kr";
                break;
            default:
                break;
        }
    }
    public string _localSuffix;

    /// <summary>
    /// For example, "title" becomes "title_kr" on a Korean device.
    /// </summary>
    public string GetLocalKey(string text)
    {
        return text + _localSuffix;
    }

    #region 플레이어 조작 설정

    /// <summary>
    /// Steps None to ScreenTouch to MoveController, and from MoveController back to None.
    /// </summary>
    public void ChangePlayerControlType()
    {
        // 컨트롤 설정 체인지
        if (_ControlTtype == GameControlType.None)
            _ControlTtype = GameControlType.ScreenTouch;
        else if (_ControlTtype == GameControlType.ScreenTouch)
            _ControlTtype = GameControlType.MoveController;
        else if (_ControlTtype == GameControlType.MoveController)
            _ControlTtype = GameControlType.None;

        // The skill bar is fetched from the "UISkillBar" container on first need and cached on
        // InputController. If it is still missing, the color step is skipped.
        if (SingletonGameObjectBase<InputController>.Instance.SkillBar == null)
        {
            // 스킬바 버튼 컨트롤
            SingletonGameObjectBase<InputController>.Instance.SkillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase("UISkillBar") as UISkillBar;
        }

        if (SingletonGameObjectBase<InputController>.Instance.SkillBar != null)
        {
            // Skill slot 1 is fully opaque for None and at 0.7 alpha for ScreenTouch.
            // MoveController leaves its current color.
            if (_ControlTtype == GameControlType.None)
            {
                SingletonGameObjectBase<InputController>.Instance.SkillBar.SetSkillColor(1, new Color(1f, 1f, 1f, 1.0f));
            }
            else if (_ControlTtype == GameControlType.ScreenTouch)
            {
                SingletonGameObjectBase<InputController>.Instance.SkillBar.SetSkillColor(1, new Color(1f, 1f, 1f, 0.7f));
            }
        }

        // Runs after the new type is assigned, so the hero actor's own ChangePlayerControlType
        // runs with the updated value in place.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangePlayerControlType();
        }
    }

    #endregion

    /// <summary>
    /// 서버에서 받은 경화, 골드, 용사 코인 등등 부가재화 셋팅
    /// </summary>
    /// <param name="receivedDic"></param>
    public void SetMoney(Dictionary<string, object> receivedDic, bool bInit = false)
    {
        // 서버에서 골드(골드, 경화) 데이터 셋팅
        if (receivedDic == null)
            return;

        // "money" is read as an ArrayList in the order gem, gold, hero coin, powder, and missing
        // trailing entries count as 0. For example, [50, 1200] gives gem 50, gold 1200, hero coin
        // 0 and powder 0. Premium powder is always passed as 0, and a missing, non-ArrayList or
        // empty entry changes nothing.
        if (receivedDic.ContainsKey("money"))
        {
            ArrayList money = receivedDic["money"] as ArrayList;
            if (money != null && 0 < money.Count)
            {
                int idx = 0;
                int gem = (money.Count > idx) ? Convert.ToInt32(money[idx]) : 0;
                idx++;
                int gold = (money.Count > idx) ? Convert.ToInt32(money[idx]) : 0;
                idx++;
                int heroCoin = (money.Count > idx) ? Convert.ToInt32(money[idx]) : 0;
                idx++;
                int powder = (money.Count > idx) ? Convert.ToInt32(money[idx]) : 0;
                idx++;

                SetMoney(gem, gold, heroCoin, powder, 0, bInit);
            }
        }
    }

    public void SetMoney(int gem, int gold, int heroCoin, int powder, int premiumPowder, bool bInit = false)
    {
        // The animation flags compare the current values with the new ones before SetProperty
        // overwrites them. The fourth flag is always false.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            // UI 연출
            SingletonGameObjectBase<UIControlManager>.Instance.PropertyAnim(_userInfo._Gem._Value != gem
                , SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value != gold
                , SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value != heroCoin
                , false
                , SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value != powder
                , SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._PremiumPowder._Value != premiumPowder);

            // 골드 획득 데이터 집계
            if(bInit == false)
            {

                // The gain is measured against the old gold, so this must come before SetProperty.
                // Only increases are recorded, and bInit skips recording entirely. For example,
                // going from 1000 to 1500 records 500.
                int addGold = gold - SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
                if(0 < addGold)
                {
                    SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGold, addGold);
                }
            }

            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty(gold, heroCoin, powder, premiumPowder);
        }

        // Gems are set even when there is no hero, while gold, hero coin and powder need a hero.
        _userInfo.SetGem(gem);

        // UI 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// Requires a hero, because _Hero is used without a null check. The same holds for the hero
    /// coin, gold, and powder methods below.
    /// </summary>
    public void SetMoney(int gold)
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(gold);
        // UI 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    public void SetHeroCoin(int heroCoin)
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(heroCoin);
        // UI 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// Only positive amounts count toward the gold achievement. A negative value still lowers gold:
    /// -200 on 1000 leaves 800 with nothing recorded.
    /// </summary>
    public void AddGold(int addValue)
    {
        // 골드 획득 데이터 집계
        if (0 < addValue)
        {
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGold, addValue);
        }

        int value = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value + addValue;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(value);
        // UI 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// Goes only to _userInfo and does not call RefreshPropertyList here.
    /// </summary>
    public void AddGem(int addValue)
    {
        _userInfo.AddGem(addValue);
    }

    public void AddHeroCoin(int addValue)
    {
        int value = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value + addValue;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(value);
        // UI 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// Both currencies are written even when premiumPowder is 0, which writes back the same value.
    /// </summary>
    public void AddPowder(int powder, int premiumPowder = 0)
    {
        int value = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value + powder;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(value);

        value = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._PremiumPowder._Value + premiumPowder;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_premiumPowder(value);

        // UI 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// Choosing None also turns off auto skill and auto potion, and those flags are cleared even if
    /// the type is already None. Choosing the current type again returns without change.
    /// </summary>
    public void ToggleAutoPlay(AutoPlayType autoPlayType)
    {
        if (autoPlayType == AutoPlayType.None)
        {
            _autoUsePotion = false;
            _autoUseSkill = false;
        }

        if (_autoPlayType == autoPlayType)
            return;

        _autoPlayType = autoPlayType;
    }

    public void ToggleAutoPlay(Player actorRoot, bool onoff)
    {
        // Acts only in the listed scene types. In any other scene the call does nothing.
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.Field:
            case SceneType.ModeInfinity:
            case SceneType.ModeBossRelay:
            case SceneType.BossRaid:
            case SceneType.AsyncPvp:
            case SceneType.None:
                {
                    // The class comes from the actor's base type and is used as the table row for
                    // "vision". An unmatched actor logs an error and looks up row 0.
                    int dataClassCode = 0;
                    if (actorRoot is KnightBase)
                    {
                        dataClassCode = (int)HeroClassCode.Knight;
                    }
                    else if (actorRoot is ArcherBase)
                    {
                        dataClassCode = (int)HeroClassCode.Archer;
                    }
                    else if (actorRoot is WizardBase)
                    {
                        dataClassCode = (int)HeroClassCode.Wizard;
                    }
                    else if (actorRoot is HammerlinBase)
                    {
                        dataClassCode = (int)HeroClassCode.Hammerlin;
                    }
                    else
                    {
                        Debug.LogError("who r u?.. failed find class");
                    }


                    // Half the class vision, times the table value 800192009, gives the bonus that
                    // is later scaled by 0.01. For example, vision 10 and value 20 give 5 × 20 =
                    // 100, so NotifySight is 1.0.
                    float visionRange = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dataClassCode, "vision") * 0.5f;
                    float autoPlaySightBonusPer = visionRange * (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800192009, "value");


                    // Only the hero path changes the global auto-play type and Time.timeScale.
                    // Other actors get only sight and state changes.
                    if (actorRoot == SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot)
                    {
                        // Absolute attack is reset to 0 whether auto-play is being turned on or
                        // off.
                        actorRoot.SetAbsoluteAttack(0);
                        if (onoff == true)
                        {
                            // A dead hero cannot turn auto-play on, and the auto-battle use count
                            // is added only after this check.
                            if (actorRoot._IsDie == true)
                                return;

                            SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddUseAutoBattle();
                            SingletonGameObjectBase<FieldPlayManager>.Instance.InitAutoPlayPathList(actorRoot);
                            _autoPlayType = AutoPlayType.Auto;
                            switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                            {
                                case SceneType.ModeInfinity:
                                case SceneType.ModeBossRelay:
                                case SceneType.BossRaid:
                                case SceneType.AsyncPvp:
                                    // These mode scenes use a fixed sight of 0.15 instead of the
                                    // vision-based bonus.
                                    actorRoot._Status.SetStatus(ObjectStatType.NotifySight, 0.15f, ObjectStatValueType.Original);
                                    actorRoot._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, 0.15f);
                                    break;
                                default:
                                    actorRoot._Status.SetStatus(ObjectStatType.NotifySight, autoPlaySightBonusPer * 0.01f, ObjectStatValueType.Original);
                                    actorRoot._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, autoPlaySightBonusPer * 0.01f);
                                    break;
                            }

                            actorRoot.ResetAutoUseSkillRate();
                            actorRoot.OperationChangeAuto(ObjectState.AutoPlayerIdle, 0f);
                            Time.timeScale = _autoPlaySpeed;
                        }
                        else
                        {
                            // Turning off always sets the type to None and restores time scale 1,
                            // even for a dead hero. Sight and idle state are reset only while the
                            // hero is alive.
                            _autoPlayType = AutoPlayType.None;
                            if (actorRoot._IsDie == false)
                            {
                                actorRoot._Status.SetStatus(ObjectStatType.NotifySight, 0, ObjectStatValueType.Original);
                                actorRoot._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, 0f);
                                actorRoot.OperationChangeAuto(ObjectState.ActorIdle);
                            }

                            Time.timeScale = 1f;
                        }
                    }
                    else
                    {
                        // A dead non-hero actor is skipped whether auto-play is being turned on or
                        // off.
                        if (actorRoot._IsDie == true)
                            return;

                        if (onoff == true)
                        {
                            SingletonGameObjectBase<FieldPlayManager>.Instance.InitAutoPlayPathList(actorRoot);

                            // On this path only ModeInfinity and ModeBossRelay use the fixed 0.15.
                            // BossRaid and AsyncPvp take the vision-based bonus here, unlike on
                            // the hero path.
                            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity ||
                                SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay)
                            {
                                actorRoot._Status.SetStatus(ObjectStatType.NotifySight, 0.15f, ObjectStatValueType.Original);
                                actorRoot._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, 0.15f);
                            }
                            else
                            {
                                actorRoot._Status.SetStatus(ObjectStatType.NotifySight, autoPlaySightBonusPer * 0.01f, ObjectStatValueType.Original);
                                actorRoot._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, autoPlaySightBonusPer * 0.01f);
                            }
                        }
                        else
                        {
                            actorRoot._Status.SetStatus(ObjectStatType.NotifySight, 0, ObjectStatValueType.Original);
                            actorRoot._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, 0f);

                            // Turning off also drops the actor's current target.
                            actorRoot._TargetObject = null;
                        }

                        actorRoot.ResetAutoUseSkillRate();

                        // AsyncPvp switches state directly with ChangeState. Other scenes go
                        // through OperationChangeAuto.
                        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp)
                        {
                            actorRoot.ChangeState(ObjectState.AutoPlayerIdle);
                        }
                        else
                        {
                            actorRoot.OperationChangeAuto(ObjectState.AutoPlayerIdle);
                        }

                    }
                }
                break;
        }


    }
    #endregion

    #region Platform, 앱 종료, 업데이트 관리

    public void ShowQuitPopup()
    {
        if (_isShowQuitPopup == false)
        {
            _isShowQuitPopup = true;
            if (NtUniSdk.Unity3d.SdkU3d.hasFeature(NtUniSdk.Unity3d.SDK_FEATURES.FEATURE_EXIT_VIEW))
            {

                NtUniSdk.Unity3d.SdkU3d.onEixtView = delegate (int code, string msg)
                {
                };
                // On the SDK exit view path the flag is cleared right away, so a later call can
                // open the view again.
                _isShowQuitPopup = false;
                NtUniSdk.Unity3d.SdkU3d.ntOpenExitView();


            }
            else
            {
                // Without the SDK exit view, a system popup asks for confirmation: Quit calls
                // SetQuit and Cancel clears the flag.
                SystemPopupInfo popup_info = new SystemPopupInfo(
                StringConstants.StringConst.SystemPopup.ApplicationQuitTitle,
                StringConstants.StringConst.SystemPopup.ApplicationQuit,
                () => { SetQuit(); },
                () => { _isShowQuitPopup = false; },
                StringConstants.StringConst.Quit,
                StringConstants.StringConst.Cancel, null, null, -1, 0, null);

                UISystemPopUp.Show(popup_info, true);
            }
        }
    }

    /// <summary>
    /// The SDK exit call is made before Application.Quit.
    /// </summary>
    public void SetQuit()
    {
        NtUniSdk.Unity3d.SdkU3d.exit();
        Application.Quit();
    }

    public void SetUsingAppsecure(bool isUsing)
    {
        _IsReadyAppsecure = true;
    }

    public void ShowAskReviewPopup()
    {
        // The early returns run in order: inspection flag set to 1, shop state 99 or more, no
        // hero, a recent level type other than Normal, and the popup already open.
        if (_versionInfo._checkInspectionThings == 1)
        {
            // 검수용 스크립트에서 이 부분을 1로 설정해 둡니다. 리뷰 요청 창을 띄우지 않습니다.
            return;
        }
        if(99 <= _userInfo._ShopState)
            return;

        // 로비에서도 호출될 위험이 있어 구현 안 된 부분 추가 2021-01-10
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
            return;

        // 하드코어 모드인 경우 노출하지 않는다. 2021.02.01
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._RecentLevelType != LevelType.Normal)
            return;
        

        if (_isShowMoveReviewPopup)
            return;

        // The required Normal level steps with _ShopState: below 5 needs 5, below 10 needs 10,
        // below 20 needs 20, and anything else needs 99. For example, shop state 7 shows the popup
        // at level 10 or higher.
        int showThreshold = 0;
        if (_userInfo._ShopState < 5){
            showThreshold = 5;
        }
        else if (_userInfo._ShopState < 10){
            showThreshold = 10;
        }
        else if (_userInfo._ShopState < 20){
            showThreshold = 20;
        }
        else{
            showThreshold = 99;
        }

        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel >= showThreshold)
        {
            // AppLovin 약관 때문에 팝업 표시
            _isShowMoveReviewPopup = true;

            // Accepting sends RequestMoveReviewPage(1) and cancelling sends 0. Both clear the flag
            // so the popup can show again later.
            SystemPopupInfo popupInfo = new SystemPopupInfo(
                920817101,
                () =>
                {
                    ProtocolManager.Instance.purchaseProtocol.RequestMoveReviewPage(1);
                    _isShowMoveReviewPopup = false;
                },
                () =>
                {
                    ProtocolManager.Instance.purchaseProtocol.RequestMoveReviewPage(0);
                    _isShowMoveReviewPopup = false;
                },
                UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null);
            UISystemPopUp.Show(popupInfo);
        }

    }

    #endregion

    public void LinkAccount(System.Action successEvent = null, System.Action failEvent = null)
    {
    }




    #region Party

    /// <summary>
    /// Outside party play this always returns true. In party play it returns true only when
    /// PartyNetManager reports _NetMaster.
    /// </summary>
    public bool IsMonsterOrderMaster()
    {
        if (_FieldPlayType == FieldPlayType.Party)
        {
            if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
                return true;
            else
                return false;
        }
        else
            return true;
    }

    #endregion

    #region RootingCheck
    /// <summary>
    /// 루팅된 단말기인지 체크
    /// </summary>
    /// <param name="isRooting"></param>
    public void SetRootingDevice(bool isRooting)
    {
        _IsRootingDevice = isRooting;
    }
    #endregion

    #region 백그라운드 로딩 관련

    /// <summary>
    /// Passing false clears the flag but keeps the last _PauseTime, which GetPauseTime still
    /// returns.
    /// </summary>
    public void SetPauseTime(bool bSet = true)
    {
        if (bSet)
        {
            _InitPauseTime = true;
            _PauseTime = DateTime.Now;
        }
        else
        {
            _InitPauseTime = false;
        }
    }

    public DateTime GetPauseTime()
    {
        return _PauseTime;
    }

    public void Vibrate()
    {
        // Vibrates only when user info exists and its stage-clear vibrate setting is above 0.
        if (_userInfo != null && 0 < _userInfo._StageClearVibrate)
        {
            Handheld.Vibrate();
        }
    }
    #endregion

    public bool _IsUsingAppsecure;
    public bool _IsReadyAppsecure = false;
    public bool _IsConfirmAppsecure = false;
    public bool _showWarnningPopup = false;
}
