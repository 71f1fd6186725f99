using UnityEngine;

/// <summary>
/// Holds the models of the hero's equipped pets shown beside the pet shop; the shop's heartbeat
/// finds them through this component to pulse them with the building.
/// </summary>
public class PetPreviewModel : MonoBehaviour
{
}
