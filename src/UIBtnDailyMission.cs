/*
 * Renders one daily-mission row from an AchievementInfo and turns taps on its button into either a
 * jump to the matching content or a daily reward request. Awake resolves every child widget by
 * name, and Setup relies on those references. Setup reads the level requirement, text code and
 * completion value for _curTableCode from the data table, shows or hides the lock overlay, then
 * styles the bar, texts, colors and reward icon by achievement state, and ends with
 * SetNpcImgState. Setup also stores _curState through SetBtnState and stores _curTableCode, and
 * OnClickBtn later branches on both values.
 */
using UnityEngine;
using System;
using System.Text;
using Holoville.HOTween;

public class UIBtnDailyMission : UIContainerRoot
{
    #region SpriteUI
    protected BTButton _btnBg = null;
    protected BTButton _btnMentBg = null;
    protected SpriteText _txtDescription = null;
    protected SpriteText _txtTitle = null;
    protected PackedSprite _imgNpc = null;
    protected UIButton _btn = null;
    protected PackedSprite _imgBtn = null;
    protected SpriteText _txtBtn = null;
    protected PackedSprite _imgBarBg = null;
    protected UIProgressBar _bar = null;
    protected PackedSprite _imgMax = null;
    protected SpriteText _txtBar = null;
    protected PackedSprite _imgRewardBg = null;
    protected SpriteText _txtReward = null;
    protected SpriteText _txtRewardValue = null;
    protected PackedSprite _imgReward = null;
    #endregion

    /// <summary>
    /// Stays at Reward until Setup calls SetBtnState, so OnClickBtn branches on this default until
    /// then.
    /// </summary>
    protected UIDailyMission.DailyMissionState _curState = UIDailyMission.DailyMissionState.Reward;
    /// <summary>
    /// Optional lock overlay; Setup null-checks it, so a row without this child skips the level
    /// lock entirely.
    /// </summary>
    protected UIBtnDailyMissionLock _missionLock = null;
    
    /// <summary>
    /// Kept after Setup so SetNpcImgState can read its state and the reward request can send it
    /// back.
    /// </summary>
    public AchievementInfo _curAchieve = null;
    /// <summary>
    /// Key for every data table and AchievementManager lookup in this class.
    /// </summary>
    public int _curTableCode = 0;

    public static string GetDefaultName()
    {
        return "UIBtnDailyMission";
    }
    public static UIBtnDailyMission Create(Transform parent, Vector3 position)
    {
        var ui = CreateChild<UIBtnDailyMission>(parent, 567787, GetDefaultName(), position);
        return ui;
    }
    protected void Awake()
    {
        SetChild();
    }

    /// <summary>
    /// Each lookup searches under a parent found by an earlier line, so the order matters:
    /// _btnMentBg is under _btnBg, _bar is under _imgBarBg, and _imgReward is under
    /// _txtRewardValue.
    /// </summary>
    protected void SetChild()
    {
        _btnBg = FindChildComponent<BTButton>(transform, "_btnBg");
        _btnMentBg = FindChildComponent<BTButton>(_btnBg.transform, "_btnMentBg");
        _txtDescription = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtDescription");
        _txtTitle = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtTitle");
        _imgNpc = FindChildComponent<PackedSprite>(_btnMentBg.transform, "_imgNpc");
        // Besides returning the button, this call passes OnClickBtn as the button's input
        // delegate, so taps on it reach the handler below.
        _btn = AddInputDelegate<UIButton>(_btnBg.transform, "_btn", new EZInputDelegate(OnClickBtn));
        _imgBtn = FindChildComponent<PackedSprite>(_btn.transform, "_imgBtn");
        _txtBtn = FindChildComponent<SpriteText>(_btn.transform, "_txtBtn");
        _imgBarBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgBarBg");
        _bar = FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_bar");
        _imgMax = FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgMax");
        _txtBar = FindChildComponent<SpriteText>(_imgBarBg.transform, "_txtBar");
        _imgRewardBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRewardBg");
        _txtReward = FindChildComponent<SpriteText>(_imgRewardBg.transform, "_txtReward");
        _txtRewardValue = FindChildComponent<SpriteText>(_imgRewardBg.transform, "_txtRewardValue");
        _imgReward = FindChildComponent<PackedSprite>(_txtRewardValue.transform, "_imgReward");
        _missionLock = FindChildComponent<UIBtnDailyMissionLock>(transform, "_missionLock");
    }

    /// <summary>
    /// The reward lookup must succeed for this method to get past the reward text; otherwise it
    /// returns before any state-dependent styling is applied.
    /// </summary>
    public void Setup(AchievementInfo achieveInfo)
    {
        _btnBg.gameObject.SetActive(true);

        _curAchieve = achieveInfo;
        _curTableCode = _curAchieve._tableCode;
        // One builder is reused: first for the reward amount, then (after clearing) for the
        // progress percentage.
        StringBuilder sb = new StringBuilder();
        // The hero level is read from the first entry of _Levels; for example, need_level 10 and a
        // level of 8 show the lock overlay with 10. Passing false selects the 404x284 lock size.
        int needLv = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "need_level");
        int ninjaLv = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        if (ninjaLv < needLv)
        {
            if (_missionLock != null)
            {
                _missionLock.gameObject.SetActive(true);
                _missionLock.Setup(needLv, false);
            }
        }
        else
        {
            if (_missionLock != null)
            {
                _missionLock.gameObject.SetActive(false);
            }
        }

        #region Text
        // One text code supplies both the title (GetName) and the description (GetMent).
        int textCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "text_code"); 
        _txtTitle.Text = LocalizationUtil.GetName(textCode);
        _txtDescription.Text = LocalizationUtil.GetMent(textCode);

        StringBuilder sb2 = new StringBuilder();
        _txtReward.Text = LocalizationUtil.GetMent(920227203);
        int rewardTextCode, value;
        string rewardImg;
        // If no reward is found, the method returns here, so the bar, button, colors, reward icon
        // and NPC sprite keep whatever an earlier call or the prefab left.
        if (SingletonGameObjectBase<AchievementManager>.Instance.GetDailyAchieveReward(_curTableCode, out rewardTextCode, out value, out rewardImg))
        {
            sb.Append(value);
            // sb2 collects the reward image name, and a state suffix is added below: for example,
            // "gold" becomes "gold_normal" or "gold_disable".
            sb2.Append(rewardImg);
        }
        else
        {
            return;
        }
        _txtRewardValue.Text = sb.ToString();
        #endregion

        // Clears the reward amount so the percent text starts empty.
        sb.Length = 0;
        // States other than these three skip all styling, and sb2 then plays the bare image name
        // without a suffix.
        switch (achieveInfo._state)
        {
            case AchieveState.Progress:
                _btnBg.controlIsEnabled = true;
                _btnMentBg.controlIsEnabled = true;

                SetBtnState(UIDailyMission.DailyMissionState.Move);

                _bar.gameObject.SetActive(true);
                int maxValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "complete_value");
                // The value is the fraction done. For example, progress 3 of complete_value 5
                // gives 0.6, which appears as "60%". The division is in floats, so a zero maximum
                // does not throw here.
                _bar.Value = Convert.ToSingle(_curAchieve._progressValue) / Convert.ToSingle(maxValue);
                _imgMax.gameObject.SetActive(false);

                _imgBarBg.PlayAnim("0");
                _imgRewardBg.PlayAnim("0");
                
                sb2.Append("_normal");
                // "0.#" keeps at most one decimal: 0.6 gives "60", and 1/3 gives "33.3".
                sb.Append((_bar.Value * 100f).ToString("0.#"));
                sb.Append("%");
                _txtBar.Text = sb.ToString();
                sb.Length = 0;

                _txtTitle.SetColor(new Color(153f / 255f, 50f / 255f, 22f / 255f));
                _txtDescription.SetColor(new Color(72f / 255f, 23f / 255f, 12f / 255f));
                _txtBar.SetColor(new Color(1f, 1f, 1f));
                break;
            case AchieveState.Complete:
                _btnBg.controlIsEnabled = true;
                _btnMentBg.controlIsEnabled = true;

                // Completed but unclaimed: the button switches to Reward so a tap claims it, and
                // the bar gives way to the max image.
                SetBtnState(UIDailyMission.DailyMissionState.Reward);

                _bar.gameObject.SetActive(false);
                _imgMax.gameObject.SetActive(true);

                _imgBarBg.PlayAnim("0");
                _imgRewardBg.PlayAnim("0");
                
                sb2.Append("_normal");
                _txtBar.Text = LocalizationUtil.GetMent(920227202);

                _txtTitle.SetColor(new Color(153f / 255f, 50f / 255f, 22f / 255f));
                _txtDescription.SetColor(new Color(72f / 255f, 23f / 255f, 12f / 255f));
                _txtBar.SetColor(new Color(1f, 1f, 1f));
                break;
            case AchieveState.GotReward:
                // Claimed rows disable both background buttons and switch the bar and reward
                // backgrounds to animation "1" with grey text.
                _btnBg.controlIsEnabled = false;
                _btnMentBg.controlIsEnabled = false;

                SetBtnState(UIDailyMission.DailyMissionState.Got);

                _bar.gameObject.SetActive(false);
                _imgMax.gameObject.SetActive(false);

                _imgBarBg.PlayAnim("1");
                _imgRewardBg.PlayAnim("1");

                sb2.Append("_disable");
                _txtBar.Text = LocalizationUtil.GetMent(920227202);

                _txtTitle.SetColor(new Color(81f / 255f, 80f / 255f, 79f / 255f));
                _txtDescription.SetColor(new Color(76f / 255f, 75f / 255f, 75f / 255f));
                _txtBar.SetColor(new Color(200f / 255f, 200f / 255f, 200f / 255f));
                break;
        }

        _imgReward.PlayAnim(sb2.ToString());
        sb2.Length = 0;

        // Places the icon to the left of the amount text by the text's width plus 5. For example,
        // a width of 40 gives x = -45; z = -10 keeps it in front.
        _imgReward.transform.localPosition = new Vector3(-(_txtRewardValue.TotalWidth+5f), 0f, -10f);

        SetNpcImgState();
    }

    /// <summary>
    /// Builds the NPC animation name "&lt;pose&gt;_&lt;0|1&gt;" from the mission check type and
    /// whether the reward was taken. For example, StageClear not yet claimed gives "1_0", and a
    /// claimed BossRaidPlay gives "4_1". Unlisted types fall back to pose 0.
    /// </summary>
    public void SetNpcImgState()
    {
        StringBuilder sb = new StringBuilder();
        AchieveCheckType checkType = SingletonGameObjectBase<AchievementManager>.Instance.GetDailyMissionCheckType(_curTableCode);
        switch (checkType)
        {
            case AchieveCheckType.Achieve_Fishing_Complete:
            case AchieveCheckType.Achieve_GameConnect:
                sb.Append(0);
                break;
            case AchieveCheckType.Achieve_StageClear:
                sb.Append(1);
                break;
            case AchieveCheckType.Achieve_SyncPvp_Play:
            case AchieveCheckType.Achieve_InfiniteBattle_play:
            case AchieveCheckType.Achieve_BossRelayPlay:
                sb.Append(2);
                break;
            case AchieveCheckType.Achieve_BossRaidPlay:
                sb.Append(4);
                break;
            case AchieveCheckType.Achieve_FreeBoxOpen:
                sb.Append(3);
                break;
            default:
                sb.Append(0);
                break;
        }

        // Reads _curAchieve, so this needs Setup to have assigned it first.
        if (_curAchieve._state == AchieveState.GotReward)
        {
            sb.Append("_1");
        }
        else
        {
            sb.Append("_0");
        }

        _imgNpc.PlayAnim(sb.ToString());
        sb.Length = 0;
    }

    /// <summary>
    /// Stores the state that OnClickBtn switches on and updates the button label and icon. The icon
    /// animation name is the enum's integer value, so the sprite needs an animation for each state
    /// number.
    /// </summary>
    public void SetBtnState(UIDailyMission.DailyMissionState missionState)
    {
        _curState = missionState;
        switch (_curState)
        {
            case UIDailyMission.DailyMissionState.Move:
                _imgBtn.transform.localPosition = new Vector3(0f, 0f, -10f);
                _txtBtn.Text = LocalizationUtil.GetMent(920227206);
                break;
            case UIDailyMission.DailyMissionState.Reward:
                _imgBtn.transform.localPosition = new Vector3(0f, 0f, -10f);
                _txtBtn.Text = LocalizationUtil.GetMent(920227205);
                break;
            case UIDailyMission.DailyMissionState.Got:
                // A claimed mission has no label, and the icon is raised 15 units instead.
                _imgBtn.transform.localPosition = new Vector3(0f, 15f, -10f);
                _txtBtn.Text = string.Empty;
                break;
        }
        _imgBtn.PlayAnim(((int)_curState).ToString());
    }

    /// <summary>
    /// Only taps are handled. Move opens the content tied to the mission type, Reward requests the
    /// reward, and Got does nothing.
    /// </summary>
    protected void OnClickBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Other input targets are cleared first, keeping ptr.id as the only target.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            switch (_curState)
            {
                case UIDailyMission.DailyMissionState.Move:
                    UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
                    UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
                    AchieveCheckType checkType = SingletonGameObjectBase<AchievementManager>.Instance.GetDailyMissionCheckType(_curTableCode);

                    // Each check type opens its content through ContentsExcuteManager. GameConnect
                    // and any unlisted type do nothing on tap.
                    switch (checkType)
                    {
                        case AchieveCheckType.Achieve_StageClear:
                            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow);
                            break;
                        case AchieveCheckType.Achieve_FreeBoxOpen:
                            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GachaShop);
                            break;
                        case AchieveCheckType.Achieve_InfiniteBattle_play:
                            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Infinity);
                            break;
                        case AchieveCheckType.Achieve_BossRelayPlay:
                            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRelay);
                            break;
                        case AchieveCheckType.Achieve_SyncPvp_Play:
                            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PVP);
                            break;
                        case AchieveCheckType.Achieve_BossRaidPlay:
                            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRaid);
                            break;
                        case AchieveCheckType.Achieve_Fishing_Complete:
                            // Fishing works only in MyVillage; elsewhere a system popup is shown.
                            // In the village, the daily mission window closes and the view jumps
                            // to the building found by its fixed code, if one exists.
                            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
                            {
                                UISystemPopUp.Show(new SystemPopupInfo(920877005, null, UISystemPopUp.ButtonTextCode.OK), false);
                            }
                            else
                            {
                                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIDailyMission.GetDefaultName());

                                BuildingBase pierBuilding = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding(200100014);
                                if (pierBuilding != null)
                                {
                                    SingletonGameObjectBase<ObjectManager>.Instance.QuikMoveBuilding(pierBuilding._UniqueCode);
                                }
                            }
                            break;
                    }
                    break;
                case UIDailyMission.DailyMissionState.Reward:
                    UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
                    UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
                    int textCode, value;
                    string rewardImg;
                    // The reward is looked up again at tap time; if that fails, nothing is
                    // requested.
                    if (SingletonGameObjectBase<AchievementManager>.Instance.GetDailyAchieveReward(_curTableCode
                        , out textCode, out value, out rewardImg))
                    {
                        // The request is wrapped so the checks below can send it at once, after a
                        // confirm popup, or not at all. The completion sound plays only when the
                        // result is true.
                        Action afterAction = delegate ()
                        {
                            ProtocolManager.Instance.achievementProtocol.RequestRewardDaily(_curAchieve
                                , delegate (bool result)
                                {
                                    if (result)
                                    {
                                        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
                                    }
                                }); 
                        };

                        // Currency rewards send the request at once. Reward image names not listed
                        // here send no request.
                        switch (rewardImg)
                        {
                            case "gem":
                            case "gold":
                            case "herocoin":
                                afterAction.Invoke();
                                break;
                            case "stamina":
                                int hasStamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount;
                                // Exceeding 999 asks first. For example, 995 held plus a reward of
                                // 10 gives 1005, so the popup appears, and its first callback
                                // sends the request.
                                if (hasStamina + value > 999)
                                {
                                    UISystemPopUp.Show(new SystemPopupInfo(920854305, () => { afterAction.Invoke(); }
                                        , null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel), false);
                                }
                                else
                                {
                                    afterAction.Invoke();
                                }
                                break;
                            case "token":
                            case "joker":
                                // The reward text code is passed as the item code along with the
                                // amount; the request is sent only when this check returns false.
                                if (!SingletonBase<ItemManager>.Instance.CheckExpendInvenAndFullAmount((int)textCode, value))
                                {
                                    afterAction.Invoke();
                                }
                                break;
                        }
                    }
                    break;
            }
        }
    }
}
