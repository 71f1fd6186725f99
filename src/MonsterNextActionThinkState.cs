/*
 * Chooses the monster's next action from its tactics list. Enter stops movement and diverts to
 * attack delay when a delay is pending, or to ready order when this client is not the monster
 * order master; otherwise it plays an idle animation from a random point. Each Update collects
 * tactics whose conditions hold and whose action may start. A negative-weight tactic is taken at
 * once; otherwise one candidate is drawn by weight, switching target first when the tactic
 * selected one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Monster next action thinking state.
/// </summary>
public class MonsterNextActionThinkState : BaseMonsterState
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MonsterNextActionThinkState"/> class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public MonsterNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
	
	/// <summary>
	/// Enter this instance.
	/// </summary>
	public override void Enter()
	{
		_owner._MoveController.Stop();
		
		if(_owner._AttackDelayTime > 0f)
		{
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
			
			return;
		}
		
		if(GameInfo.Instance.IsMonsterOrderMaster() == false)
		{
			_owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
			
			return;
		}
		
		_owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop);
		
		if(_owner._AnimationController._CurClip != null)
		{
			_owner._AnimationController.SetCureentClipTime(Random.Range(0f, _owner._AnimationController._CurClip.length));
		}
		
		if(_tacticIndexList == null)
		{
			_tacticIndexList = new List<int>();
		}
		
		_totalWeight = 0;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update()
	{
		_totalWeight = 0;
		
		bool isConfirmed = false;
		for (int i = 0; i < _owner._Tactics.Count; i++)
		{
			isConfirmed = _owner._Tactics[i].IsConfirmAction();
			
			if (isConfirmed == true && _owner.IsAbleChangeState(_owner._Tactics[i]._Action) == true)
			{
				// A negative weight wins at once and the rest of the list is not checked.
				if (_owner._Tactics[i]._Weight < 0)
				{ // 조건을 만족하는 경우가 최우선 순위(Weight가 -1보다 작은 경우)일때 바로 호출
					if(_owner._Tactics[i]._SelectedTarget != null)
					{
						_owner.ChangeTarget(_owner._Tactics[i]._SelectedTarget);
					}
					
					_owner.ChangeState(_owner._Tactics[i]._Action, true, _owner._Tactics[i]._ActionValue);
					
					_totalWeight = 0;
					break;
				}
				_tacticIndexList.Add(i);
				_totalWeight += _owner._Tactics[i]._Weight;
			}
		}
		
		if (_totalWeight > 0)
		{
			// Weighted draw: weights 3 and 1 give a roll from 1 to 4. The running sums are 3 and
			// 4, so rolls 1 to 3 pick the first tactic and 4 picks the second.
			int weight = UnityEngine.Random.Range(1, _totalWeight + 1);
			_totalWeight = 0;
			for (int i = 0; i < _tacticIndexList.Count; i++)
			{
				_totalWeight += _owner._Tactics[_tacticIndexList[i]]._Weight;
				
				if (weight <= _totalWeight)
				{
					if(_owner._Tactics[_tacticIndexList[i]]._SelectedTarget != null)
					{
						_owner.ChangeTarget(_owner._Tactics[_tacticIndexList[i]]._SelectedTarget);
					}
					
					_owner.ChangeState(_owner._Tactics[_tacticIndexList[i]]._Action, true, _owner._Tactics[_tacticIndexList[i]]._ActionValue);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Leave this instance.
	/// </summary>
	public override void Leave()
	{
		if(_tacticIndexList != null)
		{
			_tacticIndexList.Clear();
		}
		
		_totalWeight = 0;
	}
	
	/// <summary>
	/// Created lazily in Enter, kept across frames, and cleared only in Leave.
	/// </summary>
	protected List<int> _tacticIndexList;
	protected int _totalWeight;
}
