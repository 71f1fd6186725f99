using UnityEngine;

/// <summary>
/// Marks where the heroes appear in a stage (its position and facing).
/// </summary>
public class HeroSpawnPosition : MonoBehaviour
{
}
