/*
 * Empty MonoBehaviour that can be attached to building entrance objects.
 */
using UnityEngine;

public class BuildingEntranceTrigger : MonoBehaviour
{
}
