/*
 * Runs a scripted sequence of object states on one owner. Init stores the owner and lets a
 * subclass register its states. PlayDirection switches the owner to the state for a step.
 * EndDirection returns the owner to ActorIdle, drops those states and unregisters from the owner's
 * direction controller.
 */
using UnityEngine;

public class DirectionObject_Base
{
	protected bool _isWaitPlayDirection;

	protected int _directionStep;

	public ObjectBase _owner { get; protected set; }

	public void Init(ObjectBase owner)
	{
		this._owner = owner;
		this.InitState();
	}

	protected virtual void InitState()
	{
	}

	public void HandleUpdate()
	{
		if (this._isWaitPlayDirection)
		{
			this.TryPlayStep(this._directionStep);
		}
	}

	public Constants.ObjectState GetStateName(int step)
	{
		// Steps count from 1: step 1 gives state value 100, step 2 gives 101.
		return (Constants.ObjectState)(100 + (step - 1));
	}

	public void PlayDirection(int step)
	{
		if (this._directionStep == step)
		{
			return;
		}
		this._directionStep = step;
		this.TryPlayStep(this._directionStep);
	}

	protected void TryPlayStep(int step)
	{
		// If the owner isn't fully created yet, the flag stays set and HandleUpdate retries the
		// same step on each call.
		this._isWaitPlayDirection = true;
		if (this._owner._IsCompleteCreate)
		{
			this._isWaitPlayDirection = false;
			this._owner.ChangeState(this.GetStateName(step), true, new object[0]);
		}
	}

	public void EndDirection()
	{
		this._owner.ChangeState(Constants.ObjectState.ActorIdle, true, new object[0]);
		this.ClearState();
		this._owner._DirectionController.RemoveDirection(this);
	}

	protected virtual void ClearState()
	{
	}

	public class DirectionBase : State<object>
	{
		public DirectionBase(DirectionObject_Base questDirection)
		{
			this._questDirection = questDirection;
			this._owner = this._questDirection._owner;
		}

		protected ObjectBase _owner;

		protected DirectionObject_Base _questDirection;
	}
}
