/*
 * Shows a stage number and name on a title button that pops in, waits, then shrinks away and
 * removes itself. Create builds the container, and Setup fills the two texts from the data table
 * and localization before calling Open. OpenProccess scales the button from 0.6 to full size over
 * 0.1 s, and that tween's completion starts a one-second coroutine that calls Close. CloseProccess
 * tweens the scale to 0.7 and, on completion, destroys the container by its default name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// UIFieldTitle
/// 
/// [알림창]
/// </summary>
public class UIFieldTitle : UIContainerBase
{
	protected BTButton _btnTitle;					// [Button][ScreenTouch Close]
	protected SpriteText _txtStageNumber;			// [스테이지 Number]
	protected SpriteText _txtStageName;				// [스테이지 Name]

	public static string GetDefaultName()
	{
		return "UIFieldTitle";
	}

	public static UIFieldTitle Create( int stageCode )
	{
		// The container is registered under GetDefaultName(), which is the same name DestroyUI
		// later uses to remove it.
		UIFieldTitle uiFieldTitle = Create<UIFieldTitle>( GetDefaultName(), 351117, false, null );
		uiFieldTitle.Setup( stageCode );

		return uiFieldTitle;
	}


	// UIContainerBase
	//=================================================================================================
	protected override void SetActivatedInputBack()
	{
		// Back버튼이 없는 화면
		_IsActivatedInputBack = false;
	}
	protected override void OpenProccess()
	{
		// open proccess
		_btnTitle.transform.localScale = Vector3.one * 0.6f;
		// The OnComplete callback chains the close timer to the end of the pop-in, so the
		// one-second wait counts from when the button reaches full size.
		Tweener t = HOTween.To( _btnTitle.transform, 0.1f,
			new TweenParms().Prop( "localScale", new PlugVector3( Vector3.one, false ) )
			.Ease( EaseType.EaseOutBack ).OnComplete( StartCloseTimer ) );
		_hotweenList.Add( t );
	}
	protected void StartCloseTimer()
	{
		StartCoroutine( CloseTimer() );
	}
	/// <summary>
	/// WaitForSeconds follows Time.timeScale, so the one-second delay is in scaled game time.
	/// </summary>
	protected IEnumerator CloseTimer()
	{
		yield return new WaitForSeconds( 1.0f );
		Close();
	}

	protected override void CloseProccess()
	{
		Tweener t = HOTween.To( _btnTitle.transform, 0.1f,
			new TweenParms().Prop( "localScale", new PlugVector3( new Vector3( 0.7f, 0.7f, 0.7f ), false ) )
			.Ease( EaseType.Linear ).OnComplete( DestroyUI ) );
		_hotweenList.Add( t );
	}
	/// <summary>
	/// Static so it can be passed as the OnComplete callback; it finds the container by its default
	/// name rather than through this instance.
	/// </summary>
	protected static void DestroyUI()
	{
		// destroy
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( GetDefaultName() );
	}

	protected override void SetChild()
	{
		base.SetChild();
		// The stage texts are looked up under _btnTitle rather than the root, so they scale with
		// the button during both tweens.
		_btnTitle = UIContainerRoot.FindChildComponent<BTButton>( transform, "_btnTitle" );
		_txtStageNumber = UIContainerRoot.FindChildComponent<SpriteText>( _btnTitle.transform, "_txtStageNumber" );
		_txtStageName = UIContainerRoot.FindChildComponent<SpriteText>( _btnTitle.transform, "_txtStageName" );
	}

	public void Setup( int stageCode )
	{
		// The number label uses a second localization code read from the stage row's
		// description_code column, while the name is looked up directly by stageCode.
		int stageNumberCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( stageCode, "description_code" );
		_txtStageNumber.Text = LocalizationUtil.GetMent( stageNumberCode );
		_txtStageName.Text = LocalizationUtil.FindName( stageCode );
		Open();
	}
}
