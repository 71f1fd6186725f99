using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The component of a tactic prefab: the tactic list a monster copies when it loads the prefab.
/// </summary>
public class TacticSet : MonoBehaviour
{
	public List<NpcTactic> monsterTactic = new List<NpcTactic>();
}
