/*
 * Shows queued upper-center popups one at a time in a single container named "UIUppercenterPopup".
 * AddGamePopupInfo appends to a static queue shared by every instance and starts Popup only when
 * no such container exists. Popup takes the next info and either reuses the current container or
 * recreates it by path key. It then opens it with a scale tween, which starts a one-second timer
 * before Close. The close tween calls Popup again, so the queue drains until it is empty and the
 * container is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Constants;

public class UIUppercenterPopupBase : UIContainerBase
{
    #region 클래스에 사용하는 전역 변수들
    /// <summary>
    /// This holds the info being shown, and Popup sets it before Init.
    /// </summary>
    protected GamePopupInfoBase _popupInfo = null;

    /// <summary>
    /// OpenProccess and CloseProccess scale this transform, so it must be set before either runs.
    /// </summary>
    protected Transform _container = null;
    #endregion

    #region static functions

    /// <summary>
    /// This is a first-in-first-out queue shared across all popups.
    /// </summary>
    protected static List<GamePopupInfoBase> _gamePopupList = new List<GamePopupInfoBase>();

    public static void AddGamePopupInfo( GamePopupInfoBase gamePopupInfo )
    {
        _gamePopupList.Add( gamePopupInfo );

        // While a container exists, the running chain will pick up the new entry once the current
        // popup closes.
        if( !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
            Popup();
    }

    /// <summary>
    /// This takes entries from the front and returns null when the queue is empty.
    /// </summary>
    protected static GamePopupInfoBase DeQueueGamePopupInfo()
    {
        if( _gamePopupList.Count > 0 )
        {
            GamePopupInfoBase gamePopupInfo = _gamePopupList[0];
            _gamePopupList.RemoveAt( 0 );

            return gamePopupInfo;
        }

        return null;
    }

    new public static string GetDefaultName()
    {
        return "UIUppercenterPopup";
    }

    protected static void Popup()
    {
        GamePopupInfoBase gamePopupInfo = DeQueueGamePopupInfo();

        // An empty queue ends the chain by destroying the container.
        if( gamePopupInfo == null )
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( GetDefaultName() ); 
            return;
        }

        UIUppercenterPopupBase popup = null;
        if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
        {
			popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIUppercenterPopupBase;

			// A container with the same path key is reused. A different key is destroyed and
			// rebuilt as the matching subclass.
			if( popup._popupInfo._PathKey != gamePopupInfo._PathKey )
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( GetDefaultName() );

				switch( gamePopupInfo._PathKey )
				{
					case 351127: popup = Create<UIItemRootingPopup>( GetDefaultName(), gamePopupInfo._PathKey ); break;
					case 331104: popup = Create<UIEnterStagePopup>( GetDefaultName(), gamePopupInfo._PathKey ); break; // 3.5 스테이지 입장 팝업
				}
			}
        }
        else
        {
			// Only the two listed path keys create a popup.
			switch( gamePopupInfo._PathKey )
			{
				case 351127: popup = Create<UIItemRootingPopup>( GetDefaultName(), gamePopupInfo._PathKey ); break;
				case 331104: popup = Create<UIEnterStagePopup>( GetDefaultName(), gamePopupInfo._PathKey ); break; // 3.5 스테이지 입장 팝업
			}
        }

        if( popup != null )
        {
            // The info is assigned before Init so that subclasses can read it there.
            popup._popupInfo = gamePopupInfo;
            popup.Init();
            popup.Open();
        }
    }
    #endregion

    #region virtual functions
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected virtual void Init()
    {

    }
    #endregion

    #region override base class functions
    protected override void OpenProccess()
    {
        // The container starts at 0.6 of the resized scale and springs back over 0.1 seconds, and
        // the timer starts when the tween completes.
        Vector3 originScale = new Vector3( _resizingRetio, _resizingRetio, _resizingRetio );
        _container.localScale = originScale * 0.6f;
			
        Tweener tweener = HOTween.To( _container, 0.1f, new TweenParms().Prop( "localScale", new PlugVector3( originScale, false ) ).Ease( EaseType.EaseOutBack ).OnComplete( StartCloseTimer ) );
        _hotweenList.Add( tweener );
    }

    protected void StartCloseTimer()
    {
        StartCoroutine( CloseTimer() );
    }

    protected IEnumerator CloseTimer()
    {
        // The popup stays on screen for one second after its open tween ends.
        yield return new WaitForSeconds( 1.0f );

        Close();
    }

    protected override void CloseProccess()
    {
        // The container shrinks to 0.7 over 0.1 seconds, then Popup shows the next entry or
        // destroys the container.
        Tweener tweener = HOTween.To( _container, 0.1f, new TweenParms().Prop( "localScale", new PlugVector3( new Vector3( 0.7f, 0.7f, 0.7f ), false ) ).Ease( EaseType.Linear ).OnComplete( Popup ) );
        _hotweenList.Add( tweener );
    }

    #endregion
}
