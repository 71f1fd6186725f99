/*
 * Pet ranks by colour tier and step, from White_0 at 0 through Gold_0 at 10.
 */
using UnityEngine;

public enum enumPetRank
{
    White_0,//안씀
    Green_0,
    Green_1,
    Blue_0,
    Blue_1,
    Blue_2,
    Purple_0,
    Purple_1,
    Purple_2,
    Purple_3,
    Gold_0,
}
