/*
 * Builds one reward row of a high-score achievement event, one of four tiers selected by index 0
 * to 3. Setup stores the index and the user's score and looks up the tier's required score. For a
 * known tier it writes the score caption and the reward name with its count, and shows the reward
 * icon when the data table gives an image number. SetState must then be called to show the state
 * button: it derives a reward state from whether the reward is still claimable and whether the
 * score meets the requirement, and the button is enabled only in state 1. A tap on the enabled
 * button requests the reward from EventManager; on success it refreshes the event container and
 * shows a notice.
 */
using Holoville.HOTween.Core;
using System;
using System.Text;
using UnityEngine;

public class UIBtnEventHSAchieve : UIContainerRoot
{
    //===================================================================
    //      <<                  UIHierarchy                  >>      |
    // Root                                                           |
    // --_imgBg                                                       |
    // ----_btnState                                                  |
    // ------_imgState                                                |
    // ----_imgItem                                                   |
    // ----_txtHs                                                     |
    // ----_txtItem                                                   |
    //                                                                |
    //===================================================================

    protected PackedSprite _imgBg;                  // UIHierarchy | Root->_imgBg
    protected UIButton _btnState;                   // UIHierarchy | Root->_imgBg->_btnState
    protected PackedSprite _imgState;               // UIHierarchy | Root->_imgBg->_btnState->_imgState
    protected SimpleSprite _imgItem;                // UIHierarchy | Root->_imgBg->_imgItem
    protected SpriteText _txtHs;                    // UIHierarchy | Root->_imgBg->_txtHs
    protected SpriteText _txtItem;                  // UIHierarchy | Root->_imgBg->_txtItem

    protected int _curIndex;
    protected int _userHs;
    /// <summary>
    /// False means the reward is no longer claimable; SetState then gives state 2.
    /// </summary>
    protected bool _enableReward;
    protected int _needHs;
    protected int _rewardState;     // 0 : Disable, 1 : Enable, 2: Reward complete

    // Static
    public static string GetDefaultName()
    {
        string defaultName = "UIBtnEventHSAchieve";
        return defaultName;
    }

    public static UIBtnEventHSAchieve Create(Transform parent, Vector3 pos, int index, int userHs)
    {
        // Setup runs right after creation, after Awake has hidden the button, icon and texts.
        UIBtnEventHSAchieve newUIBtnEventHSAchieve = CreateChild<UIBtnEventHSAchieve>(parent, (int)ePrefab.UIBtnEventHSAchieve, GetDefaultName(), pos);
        newUIBtnEventHSAchieve.Setup(index, userHs);

        return newUIBtnEventHSAchieve;
    }

    //========================================================
    //              <<Override Function>>
    //========================================================
    #region O Override Function
    protected void Awake()
    {
        SetChild();
    }
    #endregion

    //========================================================
    //              <<UI Create>>
    //========================================================
    #region O UI Create Function
    protected void SetChild()
    {
        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
        _btnState = AddInputDelegate<UIButton>(_imgBg.transform, "_btnState", OnClickState);
        _imgState = FindChildComponent<PackedSprite>(_btnState.transform, "_imgState");
        _imgItem = FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgItem");
        _txtHs = FindChildComponent<SpriteText>(_imgBg.transform, "_txtHs");
        _txtItem = FindChildComponent<SpriteText>(_imgBg.transform, "_txtItem");

        //Hide
        _btnState.gameObject.SetActive(false);
        // Everything starts hidden or empty, so a tier with no reward data stays blank.
        _imgItem.gameObject.SetActive(false);
        _txtHs.Text = string.Empty;
        _txtItem.Text = string.Empty;
    }
    #endregion

    //========================================================
    //              <<UI Setup>>
    //========================================================
    #region O UI Setup Function
    public void Setup(int index, int hs)
    {
        _curIndex = index;
        _userHs = hs;
        // Any index outside 0 to 3 gives -1 here.
        _needHs = GetNeedHS(_curIndex);

        int imgNum = 0;
        int itemCode = 0;
        int itemCount = 0;

        switch (_curIndex)
        {
            case 0:
                {
                    itemCode = 140510902;
                    itemCount = 1;
                    break;
                }
            case 1:
                {
                    itemCode = 140510904;
                    itemCount = 1;
                    break;
                }
            case 2:
                {
                    itemCode = 140510903;
                    itemCount = 1;
                    break;
                }
            case 3:
                {
                    itemCode = 140510903;
                    itemCount = 2;
                    break;
                }
            // Tiers outside 0 to 3 keep itemCode 0, so the texts and icon below are skipped.
            default:
                break;
        }

        if (itemCode > 0)
        {
            // Set important string
            StringBuilder sb = new StringBuilder();

            sb.Append("HS ");
            // For example, tier 1 shows "HS 12,500", grouped under the current culture.
            sb.Append(_needHs.ToString("N0"));
            _txtHs.Text = sb.ToString();
            sb.Length = 0;

            sb.Append(ItemTableInfo.GetItemInfo(itemCode).ItemName);
            sb.Append(" ");
            sb.Append(itemCount.ToString("N0"));
            sb.Append(LocalizationUtil.GetMent(920230005));        // 개
            _txtItem.Text = sb.ToString();
            sb.Length = 0;

            // Get Item img index num
            imgNum = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "attendance_img");
        }

        // Set image
        if (imgNum > 0)
        {
            _imgItem.gameObject.SetActive(true);
            ChangeSimpleSprite(_imgItem, imgNum, -1, 90, false, null, true);
        }
    }

    /// <summary>
    /// Maps the inputs to a state. A claimable reward with a score at or above the requirement
    /// gives 1, a claimable reward with a short score gives 0, and a reward that is not claimable
    /// gives 2 whatever the score. For example, a score of 11,000 on tier 1 (which needs 12,500)
    /// with the reward still claimable gives 0 and a disabled button.
    /// </summary>
    public void SetState(bool enableReward)
    {
        _enableReward = enableReward;
        _btnState.gameObject.SetActive(true);

        if (enableReward)
        {
            if (_userHs >= _needHs)
            {
                _rewardState = 1;       // Enable
            }
            else
            {
                _rewardState = 0;       // Disable
            }
        }
        else
        {
            _rewardState = 2;           // Reward complete
        }

        _btnState.controlIsEnabled = (_rewardState == 1);
        // The state number doubles as the animation name on the state image: "0", "1" or "2".
        _imgState.PlayAnim(_rewardState.ToString());
    }

    /// <summary>
    /// Returns a fixed threshold for each tier; any other index returns -1.
    /// </summary>
    public int GetNeedHS( int index )
    {
        switch( index )
        {
            case 0:
                return 10000;
            case 1:
                return 12500;
            case 2:
                return 16000;
            case 3:
                return 20000;
            default:
                return -1;
        }
    }
    #endregion

    #region O Input delegate
    protected void OnClickState(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            // Repeats the condition SetState used for state 1, so a tap does nothing unless the
            // reward is claimable and the score is high enough.
            if (_enableReward && _userHs >= _needHs)
            {
                // Plays feedback, then requests the reward. The tier is sent as 10 to the power of
                // the index, so tiers 0 to 3 send 1, 10, 100 and 1000.
                PlayClickAction(_btnState.transform, null);
                PlayUISound(UIConstants.UISound.button_basic);

                // Request reward
                SingletonGameObjectBase<EventManager>.Instance.RequestRewardEventInfo(EventInfo.EventType.HSAchieve, Convert.ToInt32(Mathf.Pow(10, _curIndex)), (obj) =>
                {
                    // A false result leaves the UI unchanged.
                    if (obj)
                    {
                        PlayUISound(UIConstants.UISound.effect_questcomplete );

                        // Refresh UI
                        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEventHSAchieve.GetDefaultName());

                        // Notice pop up
                        UISystemFadeOutPopUp.Confirm(920830001, null);
                    }
                });
            }
        }
    }
    #endregion
}
