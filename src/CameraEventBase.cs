/// <summary>
/// Base of the events sent to the main camera (drag, zoom, scripted moves); the camera's current
/// mode reads them by their camera event type.
/// </summary>
public abstract class CameraEventBase : BaseEvent
{
	public CameraEventType _cameraEventType { get; protected set; }

	protected CameraEventBase()
	{
		_commonEventType = CommonEventType.CameraEvent;
	}
}
