/*
 * Shows quest progress messages one after another in a popup that slides in, waits, and closes,
 * using a static queue shared by all calls. AddGamePopupInfo groups entries with the same progress
 * text next to each other and opens the popup if none exists. Popup takes the head of the queue
 * into the static _popupInfo and lays it out. After the slide-in, CloseTimer keeps updating the
 * open popup in place while the next queued entry has the same text, then closes after about 1 s
 * without an update. CloseProccess calls Popup again, which shows the next entry or destroys the
 * container when the queue is empty.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using Constants;

public class UIQuestProgressPopup : UIContainerBase
{
    /// <summary>
    /// The entry on screen; static, so the instance methods read whatever Popup or PopupImpactMent
    /// last dequeued.
    /// </summary>
    protected static QuestProgressPopupInfo _popupInfo;
    protected Transform _container;

    protected static List<QuestProgressPopupInfo> _gamePopupList = new List<QuestProgressPopupInfo>( );
       
    SpriteText txtProgressMent;
    SpriteText txtProgressCount;
    SimpleSprite uiSimpleSpriteBg;
    PackedSprite imgProgressState;
    Transform _mentContainer;

    Color txtcompleteColor = new Color( 0.0f , 240.0f , 255.0f );
    Color txtcountColor = new Color( 255.0f , 255.0f , 255.0f );
    #region UIContainerBase overriding


    protected override void SetChild()
    {
        _container = UIContainerRoot.FindChildComponent<Transform>( transform, "Container" );

        imgProgressState = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgProgressState");

		_mentContainer = _container.Find("_mentContainer");

		txtProgressMent = UIContainerRoot.FindChildComponent<SpriteText>( _mentContainer, "_txtProgressMent" );
		txtProgressCount = UIContainerRoot.FindChildComponent<SpriteText>( _mentContainer, "_txtProgressCount" );
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    #endregion

    /// <summary>
    /// Places the two texts as a centered pair. With a ment width of 100 and a count width of 40
    /// the total is 140, so the ment goes to (-140+100)*0.5-20 = -40 and the count to (140-40)*0.5
    /// = 50.
    /// </summary>
    protected void InitMent()
    {
		txtProgressMent.Text = _popupInfo._ProgressMent;
		txtProgressCount.Text = _popupInfo._ProgressCount;
		
		float ment = txtProgressMent.TotalWidth;
		float count = txtProgressCount.TotalWidth;
		float totalWidth = ment + count;

		float offset = ( -totalWidth + ment ) * 0.5f - 20.0f;
		txtProgressMent.transform.localPosition = new Vector3( offset, txtProgressMent.transform.localPosition.y, txtProgressMent.transform.localPosition.z );

		offset = ( totalWidth - count ) * 0.5f;
		txtProgressCount.transform.localPosition = new Vector3( offset, txtProgressCount.transform.localPosition.y, txtProgressCount.transform.localPosition.z );
		

		Color color;		

        if (_popupInfo._IsComplete == true)
        {
            color = txtcompleteColor;			
        }
        else
        {
            color = txtcountColor;
        }

		txtProgressMent.SetColor( color );
        txtProgressCount.SetColor( color );
    }

    /// <summary>
    /// Animation 0 means in progress and 1 means complete; the scale punch from 2 back to 1 plays
    /// only when the state changes.
    /// </summary>
    protected void ChangeProgressState()
    {
        int currentAnimIndex = imgProgressState.CurAnimIndex;
        int animIndex = 0;

        if( _popupInfo._IsComplete == true )
        {
            animIndex = 1;
        }

        if( currentAnimIndex != animIndex )
        {
            imgProgressState.PlayAnim(animIndex);
            imgProgressState.transform.localScale = Vector3.one * 2.0f;
            HOTween.Punch(imgProgressState.transform, 0.3f, "localScale", Vector3.one, 0.5f, 0.3f);                        
        }
    }
	
	/// <summary>
	/// Inserting after the last entry with the same text keeps updates of one objective together,
	/// so CloseTimer can apply them in place one after another. Example: with queue [A, B] a new A
	/// goes to index 1, giving [A, A, B].
	/// </summary>
	public static void AddGamePopupInfo( QuestProgressPopupInfo gamePopupInfo )
	{
        int lastIndex = FindLastIndexSameMent(gamePopupInfo._ProgressMent);

        if (lastIndex >= 0)
        {
            _gamePopupList.Insert(lastIndex + 1, gamePopupInfo);
        }
        else
        {
		    _gamePopupList.Add(gamePopupInfo);
        }

		if( SingletonGameObjectBase< UIControlManager >.Instance.IsExistUIContainer( GetDefaultName( ) ) == false )
		{
			Popup( );
		}
	}

    private static int FindLastIndexSameMent(string ment)
    {
        int lastIndex = -1;

        for (int i = 0; i < _gamePopupList.Count; i++)
        {
            if (ment == _gamePopupList[i]._ProgressMent)
            {
                lastIndex = i;
            }
        }

        return lastIndex;
    }

    /// <summary>
    /// True when the next queued entry has the same text as the one on screen, meaning it should
    /// update this popup rather than open a new one.
    /// </summary>
    protected static bool IsImpactMent()
    {
        if (_gamePopupList.Count > 0 && _popupInfo._ProgressMent == _gamePopupList[0]._ProgressMent)
        {
            return true;
        }

        return false;
    }

	protected static QuestProgressPopupInfo DeQueueGamePopupInfo( ) 
	{
		if( _gamePopupList.Count > 0 ) 
		{
            QuestProgressPopupInfo gamePopupInfo = _gamePopupList[0];
            _gamePopupList.RemoveAt(0);

            return gamePopupInfo;
		}

		return null;
	}

	public static string GetDefaultName( )
	{
		return "UIQuestProgressPopup";
	}

	/// <summary>
	/// An empty queue destroys the container and ends the chain of popups started from
	/// CloseProccess.
	/// </summary>
	protected static void Popup( )
	{
        _popupInfo = DeQueueGamePopupInfo();
        if (_popupInfo == null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName(), null);
            return;
        }

		UIQuestProgressPopup ui = null;

		if (SingletonGameObjectBase< UIControlManager >.Instance.IsExistUIContainer( GetDefaultName() ) == true) 
		{
            ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIQuestProgressPopup;
        }
        else
        {
			ui = UIQuestProgressPopup.Create< UIQuestProgressPopup >( GetDefaultName( ), _popupInfo._PathKey , false);
        }      

        ui.InitMent();
        ui.ChangeProgressState();
        ui.Open( );
    }

    #region Victory Method overriding

    protected override void OpenProccess( )
	{
		_container.transform.localPosition = new Vector3( -150.0f , 200.0f , 0.0f );

		// Slides the container from x -150 to x 640 over 0.3 s, then starts the close timer.
		Tweener tweener = HOTween.To( _container , 0.3f , new TweenParms( ).Prop( "localPosition" , new Vector3( 640.0f , 200.0f , 0.0f ) ).Ease( EaseType.EaseInOutExpo ).OnComplete( StartCloseTimer ) );
		_hotweenList.Add( tweener );
	}


    protected void StartCloseTimer()
    {
        StartCoroutine(CloseTimer());
    }
        
    /// <summary>
    /// After 0.2 s, frame time is added to closeWaitTime until it reaches 1 s; each same-text
    /// update resets it to 0 and waits 0.5 s, so a stream of updates keeps the popup open.
    /// </summary>
    protected IEnumerator CloseTimer()
    {
        yield return new WaitForSeconds(0.2f);

        float closeWaitTime = 0.0f;

        while (true)
        {
            if (IsImpactMent())
            {
                PopupImpactMent();
                closeWaitTime = 0.0f;
                yield return new WaitForSeconds(0.5f);
            }

            if (closeWaitTime < 1.0f)
            {
                closeWaitTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            else
            {
                break;
            }
        }

        Close();
    }

    /// <summary>
    /// Replaces the entry on screen with the next queued one and re-lays it out without closing,
    /// then punches the count text.
    /// </summary>
    protected void PopupImpactMent()
	{
        _popupInfo = DeQueueGamePopupInfo();
        if (_popupInfo == null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName(), null);
            return;
        }

        UIQuestProgressPopup ui = null;

        ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIQuestProgressPopup;

        if (ui == null)
        {
            return;
        }

		ui.InitMent( );
		ui.ChangeProgressState( );
		ui.ImpactMent( );
	}

    protected void ImpactMent()
    {
        txtProgressCount.transform.localScale = Vector3.one * 2.0f;
        HOTween.Punch(txtProgressCount.transform, 0.3f, "localScale", Vector3.one, 0.5f, 0.3f);
    }

	protected override void CloseProccess()
	{
		Popup( );
	}

    #endregion

    
    private class PopupSortCamarer : IComparer<QuestProgressPopupInfo>
    {
        public int Compare(QuestProgressPopupInfo x, QuestProgressPopupInfo y)
        {
            if( x._ProgressMent == y._ProgressMent )
            {
                return 1;
            }

            return -1;
        }
    }
}
