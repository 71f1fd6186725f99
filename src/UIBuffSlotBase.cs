/*
 * Shows one buff icon inside a scrolling list item, with an optional countdown or a passive stack
 * count. The prefab instance comes from PrefabPoolManager and goes back to it. SetChildObject
 * caches the icon and label. Initialize and Refresh choose the icon from data-table columns that
 * depend on the current scene and on whether the buff is a village buff. One of three InsertItem
 * overloads sets the code and timing fields. Update then derives the time left each frame, blinks
 * the icon during the last second, and asks the player state bar or PvP HUD to refresh buff slots
 * when time runs out.
 */
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

public class UIBuffSlotBase : UILItemChildContainerBase
{
    protected UIBuffSlot _uiRoot;

    protected UIButton _btnSlotBg;
    protected SimpleSprite _imgBuff;
    protected SpriteText _txtBuff;

    /// <summary>
    /// Duration in seconds. In the first two InsertItem overloads, a negative value marks the buff
    /// as untimed.
    /// </summary>
    protected float _remainTime = -1f;
    /// <summary>
    /// Reference time for the countdown. The code overload uses the current realtimeSinceStartup,
    /// and the BlessInfo overload uses the blessing's start time.
    /// </summary>
    protected float _buffStartTime;
    protected bool _isTimeBuff;
    public bool _isRemainTime;

    /// <summary>
    /// Set for fishing-rod and fishing-xp blessings. In village and square scenes these use the
    /// village icon and the day, hour, minute and second countdown.
    /// </summary>
    protected bool _isVillageBuff;

    private enum BuffType
    {
        None = 0,
        Passive,
    }

    /// <summary>
    /// Passive slots keep their count in _txtBuff, because ResetBtnState leaves that text for them.
    /// </summary>
    private BuffType _buffType;

    /// <summary>
    /// Unit suffixes for the village countdown. Only the BlessInfo overload fills them, so for
    /// other buffs they stay empty.
    /// </summary>
    public string _dayString = string.Empty;
    public string _hourString = string.Empty;
    public string _minString = string.Empty;
    public string _secString = string.Empty;

    public int _BuffCode { get; protected set; }

    public UIBuffSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    /// <summary>
    /// Returns the UIBuffSlot component to the pool under its type name, the same key
    /// GetChildResource reads.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIBuffSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIBuffSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIBuffSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        var slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIBuffSlot).ToString()) as UIBuffSlot;
        return (slot == null) ? null : slot.gameObject;
    }

    /// <summary>
    /// Caches the icon and label under _btnSlotBg, then clears them for reuse of the pooled
    /// instance.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UIBuffSlot>();
        
        _btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
        _imgBuff = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnSlotBg.transform, "_imgBuff");
        _txtBuff = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtBuff");

        ResetBtnState();
    }

    /// <summary>
    /// A buff code of zero or less leaves the slot in its cleared state.
    /// </summary>
    protected override void Initialize()
    {
        if (_BuffCode > 0)
        {
            SetBtnState();
        }
    }

    /// <summary>
    /// Sets a buff by code, with the countdown starting now. The default remainTime of -1 makes it
    /// untimed. For example, remainTime 30 set at clock 100 expires once realtimeSinceStartup
    /// passes 130.
    /// </summary>
    public void InsertItem(int buffCode, float remainTime = -1f)
    {
        _BuffCode = buffCode;
        _remainTime = remainTime;
        _buffStartTime = Time.realtimeSinceStartup;
        _isTimeBuff = _remainTime >= 0f;
        _isRemainTime = true;

        _isInit = true;

        EnableChildObject();

        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RefreshClipedRect();
        }
    }

    /// <summary>
    /// Cash blessings carry the buff code directly, while other blessings map their code through
    /// the buff_code column. Duration and start time come from the blessing itself.
    /// </summary>
    public void InsertItem(BlessInfo blessInfo, bool isCash)
    {
        if(blessInfo != null)
        {
            if (isCash)
                _BuffCode = blessInfo._BuffCode;
            else
                _BuffCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(blessInfo._BuffCode, "buff_code");

            _isVillageBuff = blessInfo._BlessType == BlessInfo.BlessType.FishingRod || blessInfo._BlessType == BlessInfo.BlessType.FishingXp;
            _remainTime = blessInfo._RestTime;
            _buffStartTime = blessInfo._StartTime;
            _isTimeBuff = _remainTime >= 0f;
            _isRemainTime = true;
            _isInit = true;

            EnableChildObject();

            if (_uiLitemRoot != null)
            {
                _uiLitemRoot.RefreshClipedRect();
            }

            // Suffixes read by Update when formatting the village countdown.
            _dayString = LocalizationUtil.GetMent(920276001);
            _hourString = LocalizationUtil.GetMent(920276002);
            _minString = LocalizationUtil.GetMent(920276003);
            _secString = LocalizationUtil.GetMent(920276004);
        }
    }

    /// <summary>
    /// Sets a passive skill slot that shows count and never counts down. _txtBuff must already be
    /// cached by SetChildObject, because it is written before EnableChildObject runs.
    /// </summary>
    public void InsertItem(int skillCode, int count)
    {
        _BuffCode = skillCode;
        _buffType = BuffType.Passive;
        _buffStartTime = Time.realtimeSinceStartup;
        _isTimeBuff = false;
        _isRemainTime = false;
        _isInit = true;
        _isVillageBuff = false;

        _txtBuff.Text = count.ToString();

        EnableChildObject();

        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RefreshClipedRect();
        }
    }

    /// <summary>
    /// Updates the count and restarts _buffStartTime, leaving _remainTime as it was.
    /// </summary>
    public void RefreshPassive(int count)
    {
        _buffStartTime = Time.realtimeSinceStartup;
        _txtBuff.Text = count.ToString();
    }

    /// <summary>
    /// Resets the icon to opaque white, in case a blink tween left it faded. It then loads the
    /// sprite from a column picked by scene and buff kind.
    /// </summary>
    private void SetBtnState()
    {
        if (_child == null)
        {
            return;
        }

        _imgBuff.SetColor(new Color(1, 1, 1, 1));

        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.MyVillage:
            case SceneType.Square:
                {
                    // Village buffs use village_icon_img_key at 46 by 49. The other branches load
                    // a 42 by 42 icon.
                    if (_isVillageBuff)
                    {
                        int villageImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "village_icon_img_key");
                        if (villageImgKey > 0)
                        {
                            _uiRoot.ChangeSimpleSprite(_imgBuff, villageImgKey, 46, 49, false, (obj) =>
                            {
                                if (obj == true && _uiLitemRoot != null)
                                {
                                    _uiLitemRoot.RefreshClipedRect();
                                }
                            });
                        }
                    }
                    else
                    {
                        int iconImgKey;

                        // Codes whose category is 48 read buff_small_icon. All other codes read
                        // icon_img_key.
                        if (GameUtil.GetCategory(_BuffCode, 1e-07f) == 48)
                            iconImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "buff_small_icon");
                        else
                            iconImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "icon_img_key");

                        if (iconImgKey > 0)
                        {
                            _uiRoot.ChangeSimpleSprite(_imgBuff, iconImgKey, 42, 42, false, (obj) =>
                            {
                                if (obj == true && _uiLitemRoot != null)
                                {
                                    _uiLitemRoot.RefreshClipedRect();
                                }
                            });
                        }
                    }
                } break;
            default:
                {
                    int iconImgKey;

                    if (GameUtil.GetCategory(_BuffCode, 1e-07f) == 48)
                        iconImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "buff_small_icon");
                    else
                        iconImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "icon_img_key");

                    // Outside village and square scenes, a non-passive slot drops its village
                    // flag.
                    if (_buffType != BuffType.Passive)
                    {
                        _isVillageBuff = false;
                    }

                    if (iconImgKey > 0)
                    {
                        _uiRoot.ChangeSimpleSprite(_imgBuff, iconImgKey, 42, 42, false, (obj) =>
                        {
                            if (obj == true && _uiLitemRoot != null)
                            {
                                _uiLitemRoot.RefreshClipedRect();
                            }
                        });
                    }
                } break;
        }
    }

    /// <summary>
    /// Clears, then reloads the icon for the current buff code and scene.
    /// </summary>
    public override void Refresh()
    {
        ResetBtnState();
        SetBtnState();
    }

    /// <summary>
    /// Resets the icon color and clears its sprite. The label is cleared except on passive slots,
    /// so their count survives a Refresh.
    /// </summary>
    private void ResetBtnState()
    {
        if (_child == null)
        {
            return;
        }

        if (_imgBuff != null)
        {
            _imgBuff.SetColor(new Color(1, 1, 1, 1));
        }

        _uiRoot.ClearSimpleSprite(_imgBuff);

        if (_buffType != BuffType.Passive)
        {
            _txtBuff.Text = string.Empty;
        }
    }

    /// <summary>
    /// Runs the countdown logic only for timed buffs.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (_isTimeBuff)
        {
            // Time left in seconds. For example, start 100 and duration 30 give 10 at clock 120.
            float restTime = _remainTime + _buffStartTime - Time.realtimeSinceStartup;

            if (_isVillageBuff)
            {
                switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                {
                    case SceneType.MyVillage:
                    case SceneType.Square:
                        {
                            // The largest whole unit wins. 90000 s gives 1.04 days, shown as "1"
                            // plus the day suffix. 5400 s gives 1.5 hours, which SetRemainTime
                            // rounds to "2".
                            float day = restTime / 86400f;

                            if (day >= 1f)
                            {
                                SetRemainTime(day, _dayString);
                            }
                            else
                            {
                                float hour = restTime / (float)3600;

                                if (hour >= 1f)
                                {
                                    SetRemainTime(hour, _hourString);
                                }
                                else
                                {
                                    float minute = restTime / (float)60;

                                    if (minute >= 1f)
                                    {
                                        SetRemainTime(minute, _minString);
                                    }
                                    else
                                    {
                                        // Under a minute, the value is restTime mod 60. A negative
                                        // time left gives a negative remainder, which clears the
                                        // text.
                                        float second = restTime % 60f;

                                        if (second >= 0f)
                                        {
                                            SetRemainTime(second, _secString);
                                        }
                                        else
                                        {
                                            _txtBuff.Text = string.Empty;
                                        }
                                    }
                                }
                            }
                        } break;
                    // In other scenes a village buff shows no text and loses its village flag.
                    // After that, the village branch is skipped on later frames.
                    default:
                        {
                            if (_txtBuff != null)
                            {
                                _txtBuff.Text = string.Empty;
                            }

                            _isVillageBuff = false;
                        } break;
                }
            }

            // With a second or more left, any running tween on the icon is stopped.
            if (restTime >= 1f && HOTween.IsTweening(_imgBuff))
            {
                HOTween.Kill(_imgBuff);
            }

            // With no tween running, the icon is set opaque. Under one second left, a looping
            // linear fade to 0.3 alpha over 0.4 s starts and is added to _uiRoot._hotweenList.
            if (!HOTween.IsTweening(_imgBuff))
            {
                _imgBuff.SetColor(new Color(1, 1, 1, 1));

                if (restTime < 1f)
                {
                    var tween = HOTween.To(_imgBuff, 0.4f
                        , new TweenParms()
                            .Prop("Color", new PlugColor(new Color(1, 1, 1, 0.3f)))
                            .Ease(EaseType.Linear)
                            .Loops(-1, LoopType.Restart));

                    _uiRoot._hotweenList.Add(tween);
                }
            }

            // Clearing both flags makes this branch run once per timed insert. Scenes not listed
            // get no buff-slot refresh.
            if (restTime < 0f)
            {
                _isRemainTime = false;
                _isTimeBuff = false;

                switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                {
                    case SceneType.MyVillage:
                    case SceneType.Field:
                    case SceneType.Square:
                    case SceneType.ModeInfinity:
                    case SceneType.ModeBossRelay:
                    case SceneType.BossRaid:
                        UIPlayerStateBar.CallRefreshBuffSlot();
                        break;
                    case SceneType.PvpField:
                        UIModePVPHUD.CallRefreshBuffSlot();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Writes the value rounded to the nearest integer followed by the unit suffix. For example,
    /// 2.6 with the minute suffix shows "3" and the suffix.
    /// </summary>
    public void SetRemainTime(float remainTime, string addString)
    {
        StringBuilder str = new StringBuilder();

        str.Append(System.Convert.ToInt32(remainTime));
        str.Append(addString);

        _txtBuff.Text = str.ToString();
        str.Length = 0;
    }
}
