using System.Collections.Generic;

/// <summary>
/// Holds the scripted scenes (DirectionObject_Base) running on an object and updates them every
/// frame; a scene removes itself when it ends.
/// </summary>
public class ObjectDirectionController
{
	private ObjectBase _owner;

	private List<DirectionObject_Base> _directions = new List<DirectionObject_Base>();

	public ObjectDirectionController(ObjectBase owner)
	{
		_owner = owner;
	}

	public void HandleUpdate()
	{
		// A scene may remove itself while it updates, so a copy is walked.
		DirectionObject_Base[] directions = _directions.ToArray();
		for (int i = 0; i < directions.Length; i++)
		{
			directions[i].HandleUpdate();
		}
	}

	public void RemoveDirection(DirectionObject_Base direction)
	{
		_directions.Remove(direction);
	}
}
