using UnityEngine;

/// <summary>
/// An NPC the heroes escort through a stage. Stage scenes can send it to a point to do its
/// special action for a while (_SpecialInfo says where, how long and what comes after); when the
/// action is done it waits in its success state until the stage tells it what to do next
/// (EscortActionSuccessState.ExcuteAfterAction). A cleared zone heals it.
/// </summary>
public class EscortNpc : NpcRootBase
{
	/// <summary>
	/// The special action to play: where, for how long, and what the NPC does afterwards.
	/// </summary>
	public class SpecialActionInfo
	{
		public Constants.AfterActionState _AfterAction { get; private set; }

		public Vector3 _MovePosition { get; private set; }

		public float _ActionTime { get; private set; }

		public void Setup(Constants.AfterActionState afterAction, Vector3 movePosition, float actionTime)
		{
			_AfterAction = afterAction;
			_MovePosition = movePosition;
			_ActionTime = actionTime;
		}
	}

	/// <summary>
	/// Walks to the action point (when one is given), plays the special action for its time and
	/// reports the action complete.
	/// </summary>
	private class SpecialActionState : State<object>
	{
		private readonly EscortNpc _owner;

		private float _remainTime;

		public SpecialActionState(EscortNpc owner)
		{
			_owner = owner;
		}

		public override void Enter()
		{
			_remainTime = _owner._SpecialInfo._ActionTime;
			if (_owner._SpecialInfo._MovePosition != Vector3.zero)
			{
				_owner.transform.position = _owner._SpecialInfo._MovePosition;
			}
			string aniName = EscortNpcUtil.GetActionAniString(_owner._NpcType, eEscortNpcActionType.SPECIAL_ACTION);
			if (_owner._AnimationController != null && !string.IsNullOrEmpty(aniName))
			{
				_owner._AnimationController.Play(aniName, WrapMode.Loop, true);
			}
		}

		public override void Update()
		{
			_remainTime -= Time.deltaTime;
			if (_remainTime <= 0f)
			{
				_owner.ChangeState(Constants.ObjectState.ActorActionComplete);
			}
		}
	}

	public SpecialActionInfo _SpecialInfo { get; private set; }

	/// <summary>
	/// Which escort NPC this is (its animations and size), from its table row.
	/// </summary>
	public int _NpcType { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		_SpecialInfo = new SpecialActionInfo();
	}

	public override void SetObjectCode(int code)
	{
		base.SetObjectCode(code);
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		_NpcType = table.HasData(code, "npc_type") ? System.Convert.ToInt32(table.GetData(code, "npc_type")) : 0;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();
		_StateMachine.AddState(Constants.ObjectState.ActorSpecialAction, new SpecialActionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorActionComplete, new EscortActionSuccessState(this));
	}

	/// <summary>
	/// A cleared zone brings the escort back to full health.
	/// </summary>
	public void ZoneClear()
	{
		if (!_IsDie)
		{
			SetHp((int)_MaxHp);
		}
	}
}
