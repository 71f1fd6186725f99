/*
 * Popup menu for another player, with Info, Whisper and PVP buttons plus the player's name and
 * class thumbnail. Setup places the menu beside the given point, clamps it inside the UI camera's
 * view, and opens it. The menu closes on back input, on a tap on the background, on Info or
 * Whisper, or as soon as a back-step UI appears. On close it clears the OtherPlayerManager
 * selection unless Info was tapped, then destroys the container under its fixed default name.
 */
using UnityEngine;
using OBTARIX;

public class UISquareSelectUserMenu : UIContainerBase
{
    // 윈도우영역 여유공간
    private const float _ClearSpace = 3.0f;

    // 메뉴 버튼 타입
    private enum MenuButtonType
    {
        Info = 0,
        Whisper,
        PVP,
        End,
    }

    private struct MenuButton
    {
        public UIButton _btn;
        public SpriteText _txt;
    }

    private Transform _container;
    private PackedSprite _imgBg;
    private PackedSprite _imgPictureBg;
    private SimpleSprite _imgPicture;
    private SpriteText _txtName;

    private MenuButton[] _btnMenu;
    private UIButton _btnBg;

    private CharacterInfo _info;
    private int _userSeq;
    private bool _isClickedInfo;

    public static string GetDefaultName()
    {
        return "UISquareSelectUserMenu";
    }

    public static UISquareSelectUserMenu Create(Vector3 position, int userSeq, CharacterInfo info)
    {
        // The container name is fixed, so the menu is always created and destroyed under that one
        // name.
        UISquareSelectUserMenu instance = Create<UISquareSelectUserMenu>(GetDefaultName(), 351183);
        instance.Setup(position, userSeq, info);

        return instance;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    public CharacterInfo _Info
    {
        get { return _info; }
    }

    protected override void SetChild()
    {
        base.SetChild();

        _container = FindChildComponent<Transform>(transform, "_container");
        _imgBg = FindChildComponent<PackedSprite>(_container, "_imgBg");
        _txtName = FindChildComponent<SpriteText>(_imgBg.transform, "_txtName");
        _imgPictureBg = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgPictureBg");
        _imgPicture = FindChildComponent<SimpleSprite>(_imgPictureBg.transform, "_imgPicture");

        // These parallel arrays line up with MenuButtonType. A new button needs an enum member
        // plus an entry in each array at the same index.
        string[] btnName = { "_btnInfo", "_btnWhisper", "_btnPVP" };
        string[] txtName = { "_txtInfo", "_txtWhisper", "_txtPVP" };
        EZInputDelegate[] method = { OnClickInfo, OnClickWhisper,OnClickPVP };
        int[] menuId = { 920269001, 920269002, 920269003 };

        _btnMenu = new MenuButton[(int)MenuButtonType.End];
        for (int i = 0; i < (int)MenuButtonType.End; ++i)
        {
            _btnMenu[i]._btn = FindChildComponent<UIButton>(_imgBg.transform, btnName[i]);
            _btnMenu[i]._txt = FindChildComponent<SpriteText>(_btnMenu[i]._btn.transform, txtName[i]);

            _btnMenu[i]._btn.AddInputDelegate(method[i]);
            _btnMenu[i]._txt.Text = LocalizationUtil.GetMent(menuId[i]);
        }

        // A tap on the full-screen background button closes the menu.
        _btnBg = AddInputDelegate<UIButton>(transform, "_btnBg", OnClickBg);
    }

    public void Setup(Vector3 position, int userSeq, CharacterInfo info)
    {
        // This tests the menu GameObject's own name, not any argument. If the name is empty,
        // nothing is stored and the menu is not opened.
        if (string.IsNullOrEmpty(name) == true)
        {
            return;
        }

        _userSeq = userSeq;
        _info = info;

        _txtName.Text = _info._Name;

        // The thumbnail key is looked up from the character's class code and drawn at 70 by 70.
        int thumbnailImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(info._CharacterClassCode, "thumbnail_key");
        ChangeSimpleSprite(_imgPicture, thumbnailImgKey, 70, 70);

        SetPosition(position);
        Open();
    }

    void Update()
    {
        UIControlManager uiControlMng = SingletonGameObjectBase<UIControlManager>.Instance;

        // The menu closes on any frame where a back-step UI is showing.
        if (uiControlMng.IsShowBackStepUI())
        {
            Close();
        }
    }

    public void SetPosition(Vector3 position)
    {
        // The ratio scales background pixels to UI units. For example, an orthographic size of 400
        // gives 1, and a size of 200 gives 0.5.
        float ratio = SingletonBase<CameraManager>.Instance._uiCamera._camera.orthographicSize / 400.0f;

        // The centre is moved right by half the width and down by half the height, so the menu's
        // corner sits at the given point.
        position.x += _imgBg.width * 0.5f * ratio;
        position.y -= _imgBg.height * 0.5f * ratio;
        // The menu keeps its current z; only x and y come from the caller.
        position.z = transform.position.z;

        transform.position = CheckCollisionViewport(position, ratio);
    }

    public void SetEnablePVP(bool enable)
    {
        // Disables input on the PVP button only; the other buttons are unaffected.
        _btnMenu[(int)MenuButtonType.PVP]._btn.controlIsEnabled = enable;
    }

    /// <summary>
    /// Each axis is corrected on one side at most, with a 3-unit margin. For example, with half the
    /// screen at 400 and half the background at 100, x = 350 puts the right edge at 450, so x
    /// becomes 400 - 100 - 3 = 297. The left and top checks are tested first.
    /// </summary>
    private Vector3 CheckCollisionViewport(Vector3 position, float ratio)
    {
        float halfOfScreenW = SingletonBase<CameraManager>.Instance._uiCamera._camera.pixelWidth * 0.5f;
        float halfOfScreenH = SingletonBase<CameraManager>.Instance._uiCamera._camera.pixelHeight * 0.5f;

        float halfOfBGW = _imgBg.width * 0.5f * ratio;
        float halfOfBGH = _imgBg.height * 0.5f * ratio;

        float win_left = position.x - halfOfBGW;
        float win_right = position.x + halfOfBGW;
        float win_top = position.y - halfOfBGH;
        float win_bottom = position.y + halfOfBGH;

        float moveX = position.x;
        float moveY = position.y;

        if(win_left < -halfOfScreenW)
        {
            moveX = -halfOfScreenW + halfOfBGW + _ClearSpace;
        }
        else if(halfOfScreenW < win_right)
        {
            moveX = halfOfScreenW - halfOfBGW - _ClearSpace;
        }

        if(win_top < -halfOfScreenH)
        {
            moveY = -halfOfScreenH + halfOfBGH + _ClearSpace;
        }
        else if(halfOfScreenH < win_bottom)
        {
            moveY = halfOfScreenH - halfOfBGH - _ClearSpace;
        }

        return new Vector3(moveX, moveY, position.z);
    }

    protected override void CloseProccess()
    {
        // OnClickInfo sets the flag before closing, so the selected player is kept for the info
        // request. The flag is then cleared for the next close.
        if (!_isClickedInfo)
        {
            SingletonBase<OtherPlayerManager>.Instance.SetOtherPlayer(null);
        }
        _isClickedInfo = false;

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
    }

    public void OnClickInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // Requests the player list by the character's sequence, then marks the close as an
            // Info close.
            ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_info._Sequence);
            _isClickedInfo = true;
            Close();
        }
    }

    public void OnClickWhisper(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // Enlarges the chat first. If the large chat container exists, its secret tab is then
            // pointed at the name shown in this menu.
            SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(Chat.ChatSize.Large, true);

            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLarge.GetDefaultName()) == true)
            {
                UIChatLarge chatLarge = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIChatLarge.GetDefaultName()) as UIChatLarge;
                chatLarge.SetAttribute(Chat.ChatTab.Secret, _txtName.Text);
            }

            Close();
        }
    }

    public void OnClickPVP(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // Unlike Info and Whisper, PVP leaves the menu open.
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.FriendlyPvp);
        }
    }

    public void OnClickBg(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Close();
        }
    }
}
