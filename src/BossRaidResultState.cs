/*
 * Waits two seconds after the result phase begins. Then, for a non-zero raid result, it shows the
 * result window and ends the raid; otherwise it stores that same step in the manager's
 * _ResultAction.
 */
using UnityEngine;

public class BossRaidResultState : BossRaidStateBase
{
	float _delayTime = 2f;

	float startTime=0f;

	public override void Enter( params object[] pramas )
	{
		base.Enter(pramas);
		startTime = Time.time;
	}
	
	public override void Update()
	{
		base.Update();
		
		if( Time.time - startTime < _delayTime )
			return;
		
		if(_CurrentManager._RaidResult != 0){
			SingletonGameObjectBase<UIControlManager>.Instance.AddUI<UIBossRaidResult>();
			_CurrentManager.ChangeState(BossRaidStateType.End);
		}
		else {
			_CurrentManager._ResultAction = ()=>{
				SingletonGameObjectBase<UIControlManager>.Instance.AddUI<UIBossRaidResult>();
				SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.End);
			};
		}

	}
	
	public override void Exit()
	{
		base.Exit();
		
	}
}
