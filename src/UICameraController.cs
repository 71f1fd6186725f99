using UnityEngine;

/// <summary>
/// Marks the camera that draws the UI (named "UICamera"); CameraManager finds it by this component.
/// </summary>
public class UICameraController : MonoBehaviour
{
}
