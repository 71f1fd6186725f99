/*
 * Shows one GM notice message and closes it after a fixed hold time. Create reuses the container
 * already registered under the default name, or builds and positions a new one; either way, Setup
 * sets the text and restarts the countdown. Update counts down each frame and calls Close.
 * CloseProccess then destroys the container, so a later Create builds a fresh one.
 */
using UnityEngine;

public class UIGMNotice : UIContainerBase
{
    protected PackedSprite	_imgBg;
	protected SpriteText	_txtNotice;

    private static readonly float HoldTime = 5.0f; // second
    protected float _currTime = 0.0f;

    public static string GetDefaultName()
    {
        return "UIGMNotice";
    }

    /// <summary>
    /// A second message while a notice is showing replaces its text and restarts the timer instead
    /// of stacking a new notice.
    /// </summary>
    public static UIGMNotice Create( string message )
    {
        if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
        {
            UIGMNotice container;
            container = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIGMNotice;
            container.Setup( message );
            return container;
        }

		UIGMNotice ret = UIContainerBase.Create<UIGMNotice>( GetDefaultName(), 351120 );
        ret.Setup( message );

        // Only a newly built container is shifted, by 150 units scaled by _resizingRetio (for
        // example, 0.5 moves it 75 down).
        Vector3 pos = ret.gameObject.transform.localPosition;
        ret.gameObject.transform.localPosition = new Vector3( pos.x, pos.y - 150.0f * _resizingRetio, pos.z );

        return ret;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();

		_imgBg = UIContainerRoot.FindChildComponent< PackedSprite >( transform, "_imgBg" );
		// _txtNotice is searched under _imgBg, so _imgBg must be found first.
		_txtNotice = UIContainerRoot.FindChildComponent< SpriteText >( _imgBg.transform, "_txtNotice" );
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( this._name  );
    }

    public void Setup( string message )
    {
        // Reset on every call, so a repeated message gets the full HoldTime again.
        _currTime = HoldTime;
        _txtNotice.Text = message;

        if ( _isOpened == false )
        {
            Open();
        }
    }

    private void Update()
    {
        _currTime -= Time.deltaTime;
        // The timer is below zero on the first frame after about HoldTime seconds of accumulated
        // deltaTime.
        if ( _currTime < 0.0f )
        {
            Close();
        }
    }
}
