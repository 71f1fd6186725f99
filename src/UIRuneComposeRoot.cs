/*
 * Builds the rune compose screen, which has two tabs (compose and design compose), an information
 * button and a background panel that hosts the active tab's sub-panel. Create calls Setup, which
 * positions the background, fills in localized labels and calls Open; OpenProccess then creates
 * the sub-panel for the stored compose type and highlights the matching tab through SetMenu.
 * Tapping a tab does not swap panels here; it asks ContentsExcuteManager to run the matching
 * content. CloseProccess closes whichever child panels exist, destroys this container and notifies
 * the alert manager.
 */
using System.Text;
using UnityEngine;

public class UIRuneComposeRoot : UIContainerBase
{
    protected BTButton _imgBg;
    protected BTButton _imgFrame;
    protected UIButton _btnInfomation;
    protected SpriteText _txtInfomation;

    protected PackedSprite _imgCompose;
    protected SpriteText _txtCompose;

    protected PackedSprite _imgDesignCompose;
    protected SpriteText _txtDesignCompose;

    /// <summary>
    /// One entry per tab, indexed by the integer value of ComposeType so SetMenu can compare the
    /// cast type with the loop index.
    /// </summary>
    RuneConstant.RuneMenuInfo[] runeMenuInfos = null;

    /// <summary>
    /// Set in Setup before Open is called, and read by OpenProccess to decide which sub-panel to
    /// build.
    /// </summary>
    private RuneConstant.ComposeType _ComposeType;

    UIRuneCompose _uiRuneCompose;
    UIRuneDesignCompose _uiRuneDesignCompose;
    /// <summary>
    /// Holds at most one open info popup; a new tap closes the old one before creating another.
    /// </summary>
    UIRuneComposeInfo uiRuneComposeInfo = null;


    public static string GetDefaultName()
    {
        return "UIRuneComposeRoot";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public static UIRuneComposeRoot Create(RuneConstant.ComposeType composeType)
    {
        // Setup ends by calling Open, so the returned object is already open and showing its
        // sub-panel.
        UIRuneComposeRoot obj = Create<UIRuneComposeRoot>(GetDefaultName(), 351264);
        obj.Setup(composeType);

        return obj;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _imgBg = FindChildComponent<BTButton>(transform, "_imgBg");
        // Most later lookups search under _imgBg, so it must be found first.
        _imgFrame = FindChildComponent<BTButton>(_imgBg.transform, "_imgFrame");

        _btnInfomation = AddInputDelegate<UIButton>(_imgBg.transform, "_btnInfomation", new EZInputDelegate(OnClickInfomation));
        _txtInfomation = FindChildComponent<SpriteText>(_btnInfomation.transform, "_txtInfomation");

        _imgCompose = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgCompose");
        _txtCompose = FindChildComponent<SpriteText>(_imgCompose.transform, "_txtCompose");

        _imgDesignCompose = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgDesignCompose");
        _txtDesignCompose = FindChildComponent<SpriteText>(_imgDesignCompose.transform, "_txtDesignCompose");

        // The loop builds child names from the ComposeType name for each index, so ComposeType
        // values 0 and 1 must name the two tabs and match the "_btnCompose" and
        // "_btnDesignCompose" names checked in OnClickRuneMenu.
        runeMenuInfos = new RuneConstant.RuneMenuInfo[2];
        StringBuilder sb = new StringBuilder();
        for(int i = 0; i < runeMenuInfos.Length; i++)
        {
            sb.Append("_img");
            sb.Append((RuneConstant.ComposeType)i);
            PackedSprite imgMenu = FindChildComponent<PackedSprite>(_imgBg.transform, sb.ToString());
            // Clearing the builder lets it be reused for the next name without leftover text.
            sb.Length = 0;

            sb.Append("_btn");
            sb.Append((RuneConstant.ComposeType)i);
            UIButton btnMenu = AddInputDelegate<UIButton>(imgMenu.transform, sb.ToString(), new EZInputDelegate(OnClickRuneMenu));
            sb.Length = 0;

            sb.Append("_txt");
            sb.Append((RuneConstant.ComposeType)i);
            SpriteText txtMenu = FindChildComponent<SpriteText>(imgMenu.transform, sb.ToString());
            sb.Length = 0;

            runeMenuInfos[i] = new RuneConstant.RuneMenuInfo(imgMenu, txtMenu);
        }
    }

    public void Setup(RuneConstant.ComposeType composeType)
    {
        _ComposeType = composeType;

        SetAnchorPosition(UIConstants.Anchor.Lower_Left);

        // Horizontal and vertical scale factors relative to the standard width and a 720-pixel
        // height, so a 1440-high screen gives sy = 2.
        float sx = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / _standardScreenWidth;
        float sy = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / 720f;
        

        // Shifts the background by half its scaled size plus 5 on each axis; with sx = 1 and a
        // width of 400, x moves by 205, pulling its center in from the lower-left anchor.
        _imgBg.transform.Translate(_imgBg.width * 0.5f * sx + 5, _imgBg.height * 0.5f * sy + 5, 0);
        _txtInfomation.Text = LocalizationUtil.GetMent(920266403);
        _txtCompose.Text = LocalizationUtil.GetMent(920266401);
        _txtDesignCompose.Text = LocalizationUtil.GetMent(920266402);

        Open();
    }

    protected override void OpenProccess()
    {
        base.OpenProccess();

        // A compose type matching neither case creates no sub-panel, but SetMenu still runs.
        switch(_ComposeType)
        {
            case RuneConstant.ComposeType.Compose:
                _uiRuneCompose = UIRuneCompose.Create();
                _uiRuneCompose.Setup();
                // The sub-panel is parented under the background at its local origin.
                UIContainerRoot.AddChild(_imgBg.transform, _uiRuneCompose.transform, Vector3.zero);
                UIContainerRoot.PlayClickAction(_imgCompose.transform, null);
                break;
            case RuneConstant.ComposeType.DesignCompose:
                _uiRuneDesignCompose = UIRuneDesignCompose.Create();
                _uiRuneDesignCompose.Setup();
                UIContainerRoot.AddChild(_imgBg.transform, _uiRuneDesignCompose.transform, Vector3.zero);
                UIContainerRoot.PlayClickAction(_imgDesignCompose.transform, null);
                break;
        }

        SetMenu(_ComposeType);
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();

        // Each reference is checked because only one sub-panel is created per open and the info
        // popup may never have been opened.
        if (uiRuneComposeInfo != null)
            uiRuneComposeInfo.Close();

        if (_uiRuneCompose != null)
            _uiRuneCompose.Close();

        if(_uiRuneDesignCompose != null)
            _uiRuneDesignCompose.Close();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.RuneComposite);
    }

    #region Events
    void OnClickInfomation(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // Closing first keeps repeated taps from stacking several info popups.
            if(uiRuneComposeInfo != null)
                uiRuneComposeInfo.Close();

            uiRuneComposeInfo = UIRuneComposeInfo.Create();
        }
    }

    void OnClickRuneMenu(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

            // The tapped object's name, built in SetChild, selects the content; any other name
            // does nothing.
            switch (ptr.targetObj.name)
            {
                case "_btnCompose":
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ComposeRune);
                    break;
                case "_btnDesignCompose":
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DesignComposeRune);
                    break;
            }
        }
    }
    #endregion

    #region Custom
    void SetMenu(RuneConstant.ComposeType selectedComposeType)
    {
        // The enum is cast to its integer so it can match the tab index used when runeMenuInfos
        // was filled.
        int selectedMenu = (int)selectedComposeType;
        for (int i = 0; i < runeMenuInfos.Length; i++)
        {
            if (i == selectedMenu)
            {
                runeMenuInfos[i]._imgMenu.PlayAnim(RuneConstant.TapToggleType.Select.ToString());
                runeMenuInfos[i]._btnMenuText.SetColor(RuneConstant.RuneColorInfo._colorRuneSelect);
            }
            else
            {
                runeMenuInfos[i]._imgMenu.PlayAnim(RuneConstant.TapToggleType.UnSelect.ToString());
                runeMenuInfos[i]._btnMenuText.SetColor(RuneConstant.RuneColorInfo._colorRuneUnSelect);
            }
        }
    }
    #endregion
}
