/*
 * A SpawnGroupController subtype that adds no behavior of its own.
 */
using UnityEngine;

public class ZoneBlockGateSpawnGroupController : SpawnGroupController
{
    public ZoneBlockGateSpawnGroupController()
    { }
}
