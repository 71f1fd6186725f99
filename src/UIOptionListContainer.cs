/*
 * Displays up to three equipment options, each with a value text, a grade sprite and a lock
 * toggle. Awake builds one OptionList per slot from fixed child names. SetData fills each slot
 * from an EquipmentItem as an active option, a greyed slot showing which item rank unlocks it, or
 * an empty slot. A tap on a slot's lock button goes through OptionList.execute to
 * OnClickOptionLock, which enforces a lock limit, flips the lock sprite and reports the new state
 * to the delegate set through SetCmdLockStateNoti. Lock state is not stored separately; it is read
 * back from the lock sprite's current animation index.
 */
using UnityEngine;

public class UIOptionListContainer : UIContainerRoot
{
    /// <summary>
    /// Receives the slot index and that slot's lock state after a toggle.
    /// </summary>
    public delegate void CmdLockStateNoti(int idx, bool islock);
    private CommandPattern _cmdLockStateNoti;
    private CmdLockStateNoti _cmd = null;

    public OptionList[] _groupTargetOption;
    private EquipmentItem _target = null;
    public readonly int OPTION_MAX = 3;
 
    void Awake() 
    {
        Initialize();
    }

    static public string GetDefaultName()
    {
        return "UIOptionListContainer";
    }

    private void Initialize()
    {
        BTButton optionContainer = FindChildComponent<BTButton>(transform, "_imgOptionBG");
        // The slot count is always OPTION_MAX (3), whatever the item's own option count.
        _groupTargetOption = new OptionList[OPTION_MAX];

        for (int i = 0; i < OPTION_MAX; i++)
        {
            _groupTargetOption[i] = new OptionList();
            _groupTargetOption[i].SetCmd(i, this);
            // Child objects must be named "_optionGroup_0" to "_optionGroup_2" under
            // "_imgOptionBG".
            _groupTargetOption[i]._transform = FindChildComponent<Transform>(optionContainer.transform, "_optionGroup_" + i).transform;
            _groupTargetOption[i]._btnLock = AddInputDelegate<UIButton>(_groupTargetOption[i]._transform, "_btnLock", _groupTargetOption[i].execute);
            _groupTargetOption[i]._imgLock = FindChildComponent<PackedSprite>(_groupTargetOption[i]._transform, "_imgLock");
            _groupTargetOption[i]._imgGrade = FindChildComponent<PackedSprite>(_groupTargetOption[i]._transform, "_imgOptionGradeBG");
            _groupTargetOption[i]._txtOption = FindChildComponent<UIText>(_groupTargetOption[i]._imgGrade.transform, "_txtValue");
        }
    }

    static public UIOptionListContainer Create(Transform parent, Vector2 pos)
    {
        GameObject obj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(UIConstants.UIID.UIOptionWindow) as GameObject;
        if (obj == null)
        {
            return null;
        }
        UIOptionListContainer ret = obj.GetComponent<UIOptionListContainer>();
        ret.transform.parent = parent;
        // z −30 places the window in front of its parent at the given local x, y.
        ret.transform.localPosition = new Vector3(pos.x, pos.y, -30f);
        ret.transform.localScale = new Vector3(1f, 1f, 1f);
        return ret;
    }

    public void SetCmdLockStateNoti(CmdLockStateNoti cmd)
    {
        _cmd = cmd;
    }

    /// <summary>
    /// Returns true when at least one filled, changeable option is still unlocked. It returns false
    /// for a null item, after storing null so lock clicks are ignored.
    /// </summary>
    public bool SetData(EquipmentItem target, bool lockImgEnable = true)
    {
        _target = target;
        if(target == null)
        {
            return false;
        }
        int optionCnt = target.GetOptionCount();
        int maxOptionCnt = target._ItemTableInfo.MaxOptionCount;

        int itemCode = target._ItemCode;
        int optionCode;
        bool changeable = false;
        bool haveChangeableOptionLock = false;

        for (int i = 0; i < OPTION_MAX; i++)
        {
            optionCode = target.GetOptionCode(i);
            changeable = false;

            if (optionCode > 0)
            {
                // Option changeability comes from the option table and decides both the initial
                // lock sprite in Enable and whether taps are accepted.
                changeable = EquipItemOption.GetOptionData(optionCode).OptionChangeAble;
                _groupTargetOption[i].SetChangeAble(changeable);
            }

            if (i < optionCnt)
            {
                _groupTargetOption[i].Enable(target, optionCode, lockImgEnable);
            }
            else if(i < maxOptionCnt)
            {
                // Each unfilled slot below the item's maximum advances one rank from the previous
                // one. With 1 option and a maximum of 3, slot 1 names the next rank after the item
                // and slot 2 names the rank after that.
                itemCode = SingletonBase<ItemManager>.Instance.GetNextRankCode(itemCode);
                _groupTargetOption[i].Disable(itemCode);
            }
            else
            {
                _groupTargetOption[i].Disable(0);
            }

            // IsLock is false when the lock image is hidden, so with lockImgEnable false any
            // changeable option counts here.
            if (_groupTargetOption[i].IsLock() == false && optionCode > 0 && changeable == true)
            {
                haveChangeableOptionLock = true;
            }
        }

        return haveChangeableOptionLock;
    }

    public void RefreshOption(EquipmentItem target)
    {
        for (int i = 0; i < OPTION_MAX; i++)
        {            
            // Option codes of 0 or less leave that slot's text unchanged.
            _groupTargetOption[i].RefreshOption(target, target.GetOptionCode(i));
        }
    }

    public bool IsLock(int idx)
    {
        if (idx < 0 || idx >= _groupTargetOption.Length)
        {
            return false;
        }
        return _groupTargetOption[idx].IsLock();
    }
    
    public void Disable()
    {
        for (int i = 0; i < OPTION_MAX; i++)
        {
            _groupTargetOption[i].Disable(0);
        }
    }

    public bool GetChangeAble(int idx)
    {
        if (idx < 0 || idx >= _groupTargetOption.Length)
        {
            return false;
        }
        return _groupTargetOption[idx].GetChangeAble();
    }

    public void UnLock(int idx, bool unlock)
    {
        _groupTargetOption[idx].UnLock(unlock);
    }

    /// <summary>
    /// Counts only locks on changeable options. The locked sprite that Enable shows on unchangeable
    /// options is not counted.
    /// </summary>
    public int GetLockCount()
    {
        int count = 0;
        for (int i = 0; i < OPTION_MAX; i++)
        {
            if (_groupTargetOption[i].IsLock() && _groupTargetOption[i].GetChangeAble())
	        {
		        count ++;
	        }
        }
        return count;
    }

    public void OnClickOptionLock(int idx)
    {
        if(_target == null)
        {
            return;
        }

        // Locking is allowed only when the item has at least 3 options, and at most option count −
        // 1 slots may be locked, so at least one option stays unlocked.
        int maxOptionCnt = _target.GetOptionCount() - 1;
        if(maxOptionCnt <= 1)
        {
            return;
        }

        // Counts the lock state the click would produce. With 3 options (limit 2) and two other
        // slots locked, locking a third gives 3 and the click is ignored.
        int lockCnt = _groupTargetOption[idx].IsLock() ? 0 : 1;
        for(int i=0; i<OPTION_MAX; ++i)
        {
            if(idx == i)
            {
                continue;
            }
            if(_groupTargetOption[i].IsLock())
            {
                ++lockCnt;
            }
        }

        if(lockCnt > maxOptionCnt)
        {
            return;
        }

        // Toggles the sprite. The delegate below then receives the new state, because IsLock reads
        // the sprite.
        _groupTargetOption[idx]._imgLock.PlayAnim(_groupTargetOption[idx].IsLock() ? 0 : 1);

        if (_cmd != null)
        {
            _cmd(idx, _groupTargetOption[idx].IsLock());
        }
    }

    /// <summary>
    /// One option row. Its lock state is the lock sprite's animation: index 1 means locked, index 0
    /// means unlocked.
    /// </summary>
    public class OptionList
    {
        public Transform _transform;
        public UIButton _btnLock;
        public PackedSprite _imgLock;
        public PackedSprite _imgGrade;
        public UIText _txtOption;

        public bool _changeAble = false;
        private int _idx;
        private UIOptionListContainer _wnd;

        public void SetCmd(int idx, UIOptionListContainer wnd)
        {
            _idx = idx;
            _wnd = wnd;
        }

        public void SetChangeAble(bool changeAble)
        {
            _changeAble = changeAble;
        }

        public bool GetChangeAble()
        {
            return _changeAble;
        }

        public void execute(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
                return;
            // Unchangeable options show a localized warning popup and never toggle.
            if (_changeAble == false)
            {
                UISystemFadeOutPopUp.Warning(920845011);
                return;
            }

            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            if (_wnd == null)
                return;
            _wnd.OnClickOptionLock(_idx);
        }
  
        public bool IsLock()
        {
            if (_imgLock == null || _imgLock.gameObject.activeInHierarchy == false)
            {
                return false;
            }
            return _imgLock.CurAnimIndex == 1;
        }

        public void UnLock(bool unlock)
        {
            _imgLock.PlayAnim(unlock ? 0 : 1);
        }

        public void Enable(EquipmentItem target, int optionCode, bool lockImgEnable = true)
        {
            _imgLock.gameObject.SetActive(lockImgEnable);
            if(lockImgEnable)
            {
                // Unchangeable options start with the locked sprite, changeable ones unlocked.
                _imgLock.PlayAnim(_changeAble ? 0 : 1);
            }
            
            RefreshOption(target, optionCode);
        }

        public void Disable(int itemCode)
        {
            if (itemCode > 0)
            {
                string ment = LocalizationUtil.GetMent(920204108);
                // Looks up the item's rank code in the data table to show the name of the rank
                // that opens this slot, in grey.
                int itemRankCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "item_rank_code");
                string itemName = LocalizationUtil.FindName(itemRankCode);
                _txtOption.SetFontColor(128f, 128f, 128f, 255f);
                _txtOption.Text = GameUtil.InsertName(ment, new string[] { itemName });
            }
            else
            {
                _txtOption.Text = string.Empty;
            }            
            _imgGrade.PlayAnim(0);

            // Hiding the lock image makes IsLock false for disabled slots.
            _imgLock.gameObject.SetActive(false);
        }

        public void RefreshOption(EquipmentItem target, int optionCode)
        {
            if (optionCode <= 0)
            {
                return;
            }

            EquipItemOption option = new EquipItemOption(optionCode);
            float optionValue = target.GetOptionValue(optionCode);
            if (option.GetBuffValueType == (int)EquipItemOption.BuffValueType.Percent)
            {
                // Percent values are stored as fractions, for example 0.05 is shown as 5.
                optionValue *= 100f;
            }

            _txtOption.SetFontColor(255f, 255f, 255f, 255f);
            _txtOption.Text = GameUtil.InsertName(option.GetName, new string[] { optionValue.ToString() });

            int gradeAnimIdx = 0;
            // Pairs of grades share a sprite frame: 1–2 → 1 through 9–10 → 5. Any other grade
            // falls back to frame 0.
            switch (option.Grade)
            {
                case 1:
                case 2:
                    gradeAnimIdx = 1;
                    break;
                case 3:
                case 4:
                    gradeAnimIdx = 2;
                    break;
                case 5:
                case 6:
                    gradeAnimIdx = 3;
                    break;
                case 7:
                case 8:
                    gradeAnimIdx = 4;
                    break;
                case 9:
                case 10:
                    gradeAnimIdx = 5;
                    break;
            }
            _imgGrade.PlayAnim(gradeAnimIdx);
        }
    }
}
