using UnityEngine;

/// <summary>
/// The part of the costume screen that holds the hero model trying the costumes on.
/// </summary>
public class CostumeCharacterViewContainer : MonoBehaviour
{
}
