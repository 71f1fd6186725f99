using UnityEngine;

/// <summary>
/// The camera's part while the hero deals with a village building (its entrance, reached by a
/// tap or a quick move): it stands before the building where the building says
/// (_CameraLookPosition) and looks at its _CameraLookAtPosition.
/// </summary>
public class ObjectInterectionMainCameraMode : CameraModeBase
{
	public ObjectInterectionMainCameraMode(MainCameraController owner) : base(owner)
	{
	}

	public override void Enter(params object[] args)
	{
		BuildingBase building = SingletonGameObjectBase<VillageManager>.Instance._InterectionObject as BuildingBase;
		if (building == null)
		{
			return;
		}
		Vector3 position = building.transform.position;
		_owner.transform.position = position + building._CameraLookPosition;
		_owner.transform.LookAt(position + building._CameraLookAtPosition);
	}
}
