/*
 * Magic circle effect phases; MAX equals 4, the number of phases above it.
 */
using UnityEngine;

public enum eMagicCircleEffectType
{
    START,
    IDLE,
    SPWAN,
    DESTROY,

    MAX,
}
