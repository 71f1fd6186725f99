/*
 * Runs the village state for full-screen UI. Enter freezes the hero if it has an actor root,
 * removes the move controller, blocks all input and hides transparent objects. Leave restores full
 * input and the objects, but it does not call base.Leave or rebuild the move controller.
 */
using UnityEngine;

public class FullScreenUIMode : VillageMode
{
	public override void Enter()
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(false);
		}
		SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
		SingletonGameObjectBase<VillageManager>.Instance.SetVisibleTransparentObject(false);
	}

	public override void Leave()
	{
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
		SingletonGameObjectBase<VillageManager>.Instance.SetVisibleTransparentObject(true);
	}
}
