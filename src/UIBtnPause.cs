/*
 * Shows a pause button that opens the pause popup and, when the popup reports closeAll as false,
 * sends the player back to the village; _isShowPopup blocks a second popup until the popup's
 * callback clears it.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIBtnPause : UIContainerBase
{
	UIButton _btnPause;
	
	protected bool _isShowPopup = false;
	
	public static string GetDefaultName()
	{
		return "UIBtnPause";
	}
	
	public static UIBtnPause Create()
	{		
		UIBtnPause _result = UIContainerBase.Create<UIBtnPause>(GetDefaultName(), 351024, false);	
		_result.Setup();	
		return _result;
	}
	
	public void Setup()
	{		
		_isShowPopup = false;
	}

	protected override void SetActivatedInputBack()
	{
		// 해당 컨테이너는 뒤로 가기에 영향을 받지 않도록..
		_IsActivatedInputBack = false;
	}
	
	protected override void SetChild()
	{
		_btnPause = AddInputDelegate<UIButton>(transform, "UIBtnPause", OnClickPause);
	}

	void OnClickPause(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);	
			OnClickPause();
		}
	}
		
	public void OnClickPause()
	{
		// Repeated presses while the popup is open do nothing; the flag is reset only inside the
		// popup callback.
		if(_isShowPopup == true)
			return;

		_isShowPopup = true;
		
		// start animation
		PlayClickAction(_btnPause.transform, null);
		PlayUISound (UIConstants.UISound.button_basic);

		UIRevivePopup.Create( UIRevivePopup.PopupState.Pause , (closeAll, selectedIndex) => {

			_isShowPopup = false;

			if(closeAll == false)
			{
				SingletonGameObjectBase<StageManager>.Instance.ReturnVillage();
			}
		});
	}
}
