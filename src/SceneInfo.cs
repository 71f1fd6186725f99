using UnityEngine;

/// <summary>
/// Marks the game object that holds the SceneManager; SceneManager requires it beside itself.
/// </summary>
public class SceneInfo : MonoBehaviour
{
}
