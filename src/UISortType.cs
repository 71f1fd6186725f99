/*
 * Sort keys for UI; UISquarePlayerName, at value 0, is the only member.
 */
using UnityEngine;

public enum UISortType
{
    UISquarePlayerName,

}
