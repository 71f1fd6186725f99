/*
 * Village state that inherits all VillageMode behaviour unchanged.
 */
using UnityEngine;

public class NoneVillageMode : VillageMode
{
}
