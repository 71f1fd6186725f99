/*
 * A building that reads its NPC code from the data table and places the NPC at a fixed local
 * offset. Its one BuildingActive state is registered and entered when the state machine is set up.
 * Its three building actions open the ForgeItem, EvolutionItem and ComposeItem contents.
 */
using UnityEngine;

using OBTARIX;

public class Blacksmith : BuildingBase
{
	protected override void InitNpcController()
	{
        int npcCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "npc_code");
        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.03926224f, 0.001865055f, 0.009300804f), new Quaternion(0f, 0f, 0f, 0f));
	}

	public override void InitStateMachine()
	{
		BlacksmithActiveState stateActive = new BlacksmithActiveState(this);

		_StateMachine.AddState(Constants.ObjectState.BuildingActive, stateActive);

		ChangeState(Constants.ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		base.Entering();
	}

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ForgeItem);
	}

	protected override void BuildingAction2()
	{
        // This call and the next pass their extra arguments explicitly: here the last one is an
        // empty string, in the next it is null.
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EvolutionItem, null, null, string.Empty);
	}

	protected override void BuildingAction3()
	{
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ComposeItem, null, null, null);
	}
}
