/*
 * Shows a full-screen button that swallows touches at a chosen depth and fades its alpha. Create
 * reuses the registered container if one exists and builds a new one otherwise. Setup is applied
 * on every call, so repeated calls move and re-fade the same screen.
 */
using Holoville.HOTween;
using UnityEngine;

public class UIInputBlockScreen : UIContainerBase
{
    protected UIButton _btnBlock;

    public static string GetDefaultName()
    {
        string str = "UIInputBlockScreen";
        return str;
    }

    protected override void SetActivatedInputBack()
    {
        // The back input is turned off for this overlay.
        this._IsActivatedInputBack = false;
    }

    public static UIInputBlockScreen Create(float zPosition, float startAlpha, float endAlpha, float fadeTime)
    {
        UIInputBlockScreen screen = null;
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            screen = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIInputBlockScreen;
        }
        else
        {
            screen = UIContainerBase.Create<UIInputBlockScreen>(GetDefaultName(), 0x56d84, false, null);
        }
        screen.Setup(zPosition, startAlpha, endAlpha, fadeTime);
        return screen;
    }

    protected override void SetChild()
    {
        this._btnBlock = UIContainerRoot.FindChildComponent<UIButton>(base.transform, "_btnBlock");
    }

    protected void Setup(float zPosition, float startAlpha, float endAlpha, float fadeTime)
    {
        // Only z is chosen by the caller; x and y are reset to 0. The z value sets the screen's
        // depth among the other UI layers.
        base.transform.position = new Vector3(0f, 0f, zPosition);
        this._btnBlock.SetColor(new Color(1f, 1f, 1f, startAlpha));
        // Earlier tweens on the button are killed first, so repeated calls do not stack fades.
        // With a fadeTime of zero or less, the alpha stays at startAlpha.
        if (fadeTime > 0f)
        {
            HOTween.Kill(this._btnBlock);
            base._hotweenList.Add(HOTween.To(this._btnBlock, fadeTime, new TweenParms().Prop("Color", new Color(1f, 1f, 1f, endAlpha))));
        }
    }
}
