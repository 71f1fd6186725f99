using UnityEngine;

/// <summary>
/// Marks the camera that draws the UI (named "UICamera"); CameraManager finds it by this component.
/// </summary>
public class UICameraController : MonoBehaviour
{
	public Camera _camera { get; private set; }

	private void Awake()
	{
		_camera = GetComponent<Camera>();
	}
}
