/*
 * Shows the title screen. Setup stretches the background to the screen's aspect ratio, pins the
 * corner elements to screen anchors, opens the screen and plays the logo's start clip, and Update
 * switches to the loop clip once. The login and account-center buttons start hidden.
 * SetBtnLoginActive shows the login button and stores a callback, and a tap hands that callback to
 * the SDK before starting login. Closing the screen destroys its container instead of keeping it.
 */
using Constants;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using NtUniSdk.Unity3d;
using UnityEngine;

public class UIIntroMain : UIContainerBase
{
    private const string StartAnimName = "intro_main03_start";
    private const string LoopAnimName = "intro_main03_loop";
    private PackedSprite _imgBg;
    private PackedSprite _imgCopyRight;
    private PackedSprite _imgGrac;
    private SpriteText _txtVersion;
    private SpriteText _txtWarining;
    private UIButton _btnAccountCenter;
    private UIButton _btnLogin;
    private SpriteText _txtLogin;
    private PackedSprite _imgReddot;
    private Animation _logo;
    /// <summary>
    /// Set by SetBtnLoginActive and only passed to the SDK's onLoginDone when the login button is
    /// tapped.
    /// </summary>
    private NtUniSdk.Unity3d.SdkU3d.OnLoginDoneDelegate _loginCallback;
    /// <summary>
    /// Becomes true once the loop clip has started, so Update does not restart it.
    /// </summary>
    private bool isPlayingLoop = false;

    public static string GetDefaultName()
    {
        string str = "UIIntroMain";
        return str;
    }

    public static UIIntroMain Create()
    {
        // The intro shows before any bundle is downloaded: its view is the one the path table lists.
        UIIntroMain o_main = UIContainerBase.Create<UIIntroMain>(GetDefaultName(), 351126, false, null);
        o_main.Setup();
        return o_main;
    }

    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = false;
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // The container is destroyed rather than just hidden.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
    }

    protected override void SetChild()
    {
        base.SetChild();
        this._imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(base.transform, "_imgBg");
        this._imgCopyRight = UIContainerRoot.FindChildComponent<PackedSprite>(base.transform, "_imgCopyRight");
        this._imgGrac = UIContainerRoot.FindChildComponent<PackedSprite>(base.transform, "_imgGrac");
        this._txtVersion = UIContainerRoot.FindChildComponent<SpriteText>(base.transform, "_txtVersion");
        this._txtWarining = UIContainerRoot.FindChildComponent<SpriteText>(base.transform, "_txtWarining");
        // The warning text starts empty.
        this._txtWarining.Text = string.Empty;
        this._btnAccountCenter = UIContainerRoot.FindChildComponent<UIButton>(base.transform, "_btnAccountCenter");
        this._btnAccountCenter.SetInputDelegate(new EZInputDelegate(this.OnClickAccountCenter));
        this._btnAccountCenter.gameObject.SetActive(false);
        this._imgReddot = UIContainerRoot.FindChildComponent<PackedSprite>(this._btnAccountCenter.transform, "_imgReddot");
        this._imgReddot.gameObject.SetActive(false);
        this._btnLogin = UIContainerRoot.FindChildComponent<UIButton>(base.transform, "_btnLogin");
        this._btnLogin.SetInputDelegate(new EZInputDelegate(this.OnClickLogin));
        this._btnLogin.gameObject.SetActive(false);
        this._txtLogin = UIContainerRoot.FindChildComponent<SpriteText>(this._btnLogin.transform, "_txtLogin");
        this._logo = UIContainerRoot.FindChildComponent<Animation>(base.transform, "title_logo");
    }

    private void Setup()
    {
        // The background height is scaled by the standard aspect ratio (standard width over 720)
        // divided by the screen's ratio. For example, with a 16:9 standard on a 4:3 screen, the
        // height is multiplied by (16/9)/(4/3) = 4/3.
        float width = _standardScreenWidth;
        float noteHeight = 720f;
        float scrWidth = (float) SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth;
        float scrHeight = (float) SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight;
        float w_size = width / noteHeight;
        float curSize = scrWidth / scrHeight;
        this._imgBg.height = (this._imgBg.height / curSize) * w_size;
        this.SetTransform();
        base.Open();

        // A lower render queue is drawn earlier, so the background goes behind and the version,
        // warning and login texts draw over the other sprites.
        this._imgBg.renderer.material.renderQueue -= 6;
        this._txtVersion.renderer.material.renderQueue += 10;
        this._txtWarining.renderer.material.renderQueue += 10;
        this._txtLogin.renderer.material.renderQueue += 10;
        this._logo.Play(StartAnimName);
    }

    void Update()
    {
        // When the start clip stops playing, the loop clip starts once, and the flag keeps it from
        // being replayed each frame.
        if (!this.isPlayingLoop && _logo.isPlaying == false)
        {
            this._logo.Play(LoopAnimName);
            this.isPlayingLoop = true;
        }
    }

    private void SetTransform()
    {
        this.SetAchorPos(this._imgCopyRight.transform, UIConstants.Anchor.Lower_Center);
        this.SetAchorPos(this._imgGrac.transform, UIConstants.Anchor.Upper_Right);
        this.SetAchorPos(this._txtVersion.transform, UIConstants.Anchor.Lower_Right);
        this.SetAchorPos(this._txtWarining.transform, UIConstants.Anchor.Lower_Center);
        this.SetAchorPos(this._btnAccountCenter.transform, UIConstants.Anchor.Upper_Right);
        this.SetAchorPos(this._btnLogin.transform, UIConstants.Anchor.Lower_Center);
    }

    private void SetAchorPos(Transform target, UIConstants.Anchor anchor)
    {
        // The element's authored x and y are kept as an offset from its anchor: it is moved to the
        // anchor, then translated by that offset with z dropped. Translate moves along the
        // transform's own axes by default.
        Vector3 orizinPos = target.localPosition;
        orizinPos.z = 0f;
        UIContainerBase.SetAnchorPosition(target, anchor);
        target.Translate(orizinPos);
    }

    public void SetVersion(string version)
    {
        this._txtVersion.Text = version;
    }

    public void ShowAccountCenterBtn(bool isActive)
    {
        this._btnAccountCenter.gameObject.SetActive(isActive);
    }

    public void SetReddotActive(bool isActive)
    {
        // The red dot is toggled only when it was found.
        if (this._imgReddot != null && this._imgReddot.gameObject != null)
        {
            this._imgReddot.gameObject.SetActive(isActive);
        }
    }

    public void SetBtnLoginActive(bool isActive, NtUniSdk.Unity3d.SdkU3d.OnLoginDoneDelegate loginCallback = null)
    {
        this._btnLogin.gameObject.SetActive(isActive);
        this._loginCallback = loginCallback;
    }

    private void OnClickAccountCenter(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // A tap opens the SDK's account manager.
            NtUniSdk.Unity3d.SdkU3d.ntOpenManager();
        }
    }

    private void OnClickLogin(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The callback is assigned just before login starts, so the value last stored by
            // SetBtnLoginActive, which may be null, becomes the SDK's login-done handler.
            NtUniSdk.Unity3d.SdkU3d.onLoginDone = this._loginCallback;
            NtUniSdk.Unity3d.SdkU3d.ntLogin();
        }
    }
}
