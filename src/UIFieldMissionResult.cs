/*
 * Slides a mission success or failure banner in from the left edge and back out. Setup anchors the
 * container to the middle left, moves it left by half the background width, and chooses the
 * animation index and message by result. OpenProccess slides it right by one full width over a
 * second and waits 1.5 seconds. Close then slides it left by the same width and destroys the
 * container.
 */
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using HOTween_v2;
using TagName = Constants.UITag;

public class UIFieldMissionResult : UIContainerBase
{
    protected UnityEngine.Transform _middleLeftContainer;
    protected PackedSprite _imgBg;
    protected PackedSprite _imgResult;
    protected SpriteText _txtName;

    public static string GetDefaultName()
    {
        return "UIFieldMissionResult";
    }

    public static UIFieldMissionResult Create(bool isSuccess)
    {
        UIFieldMissionResult _container = Create<UIFieldMissionResult>(GetDefaultName(), 351116, false);
        
        _container.Setup(isSuccess);

        return _container;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }
    
    protected override void OpenProccess()
    {
        UnityEngine.Vector3 targetPos = _middleLeftContainer.localPosition;
        // The open target is one full background width to the right of wherever Setup left the
        // container.
        targetPos.x += _imgBg.width;

        Tweener tweener = HOTween.To(_middleLeftContainer, 1.0f,
                                     new TweenParms().Prop("localPosition", targetPos)
                                                     .Ease(EaseType.EaseInOutQuart)
                                                     .OnComplete(StartCloseTimer));

        _hotweenList.Add(tweener);
    }

    protected void StartCloseTimer()
    {
        StartCoroutine(CloseTimer());
    }

    protected IEnumerator CloseTimer()
    {
        yield return new UnityEngine.WaitForSeconds(1.5f);

        Close();
    }

    protected override void CloseProccess()
    {
        // Reads the current position, so the return distance is measured from where the open tween
        // ended.
        UnityEngine.Vector3 targetPos = _middleLeftContainer.localPosition;
        targetPos.x -= _imgBg.width;

        Tweener tweener = HOTween.To(_middleLeftContainer, 1.0f,
                                     new TweenParms().Prop("localPosition", targetPos)
                                                     .Ease(EaseType.EaseInOutQuart)
                                                     .OnComplete(() =>
                                                     {
                                                         SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName(), null);
                                                     }));

        _hotweenList.Add(tweener);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _middleLeftContainer = this.transform.FindChild("_middleLeftContainer");
        _imgBg = FindChildComponent<PackedSprite>(_middleLeftContainer, "_imgBg");
        _imgResult = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgResult");
        _txtName = FindChildComponent<SpriteText>(_imgBg.transform, "_txtName");
    }

    public void Setup(bool isSuccess)
    {
        SetAnchorPosition(_middleLeftContainer, UIConstants.Anchor.Middle_Left);
        // Example: with width 400 and anchor x 0, Setup places it at -200, opening moves it to
        // 200, and closing brings it back to -200.
        _middleLeftContainer.localPosition = new UnityEngine.Vector3(_middleLeftContainer.localPosition.x - _imgBg.width * 0.5f, 
                                                                     _middleLeftContainer.localPosition.y, 
                                                                     _middleLeftContainer.localPosition.z);

        // Success uses index 1 and the first message code; failure uses 0 and the second. The
        // background and the icon both play the same index.
        int animIdx = isSuccess ? 1 : 0;
        int msgCode = isSuccess ? 920247101 : 920247102;

        _imgBg.PlayAnim(animIdx);
        _imgResult.PlayAnim(animIdx);
        _txtName.Text = LocalizationUtil.GetMent(msgCode);
        
        Open();
    }
}
