/*
 * Plays the stage-clear container's animation while requesting cleared stage info, and finishes
 * once the animation has stopped and a true result has arrived, running the completion action and
 * then closing, which destroys the container.
 */
using Holoville.HOTween;
using UnityEngine;

public class UIStageClear : UIContainerBase 
{
	public static string GetDefaultName()
	{
		return "UIStageClear";
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	private void Update()
	{
		if(animation.isPlaying == false && _isReceivedResult == true)
		{
			CompleteStageClearAnim();
		}
	}
	
	public static UIStageClear Create(System.Action completeAction)
	{
		UIStageClear container = UIContainerBase.Create<UIStageClear>( GetDefaultName(), 351185, false);
		
		container.Setup( completeAction );
		
		return container;
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	
	private System.Action _completeAction = null;
	private bool _isReceivedResult = false;
	public void Setup(System.Action completeAction)
	{
		_isReceivedResult = false;
		// A false result leaves the flag unset, so Update never finishes the screen in that case.
		SingletonGameObjectBase<FieldPlayManager>.Instance.RequestClearedStageInfo((result)=>
		{
			if(result == true)
			{
				_isReceivedResult = true;
			}
		});
		
		float scale = this.transform.localScale.x;
		// Copies the x scale to all three axes so the container is scaled uniformly.
		this.transform.localScale = new Vector3(scale, scale, scale);
		
		_completeAction = completeAction;
		Open();
	}
	
	private void CompleteStageClearAnim()
	{
		if(_completeAction != null)
		{
			_completeAction();
		}
		Close();
	}
}
