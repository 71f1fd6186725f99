/// <summary>
/// A mode of the main camera that drives it on its own for a while (a scripted boss entrance
/// ...). The camera enters the mode with ChangeMode's arguments, updates it every frame and
/// hands it the camera events.
/// </summary>
public class CameraModeBase
{
	protected MainCameraController _owner;

	public CameraModeBase(MainCameraController owner)
	{
		_owner = owner;
	}

	public virtual void Enter(params object[] args)
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Leave()
	{
	}

	public virtual bool OnMessage(CameraEventBase evt)
	{
		return false;
	}
}
