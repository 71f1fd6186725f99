/*
 * Tags a GameObject with a navigation mesh layer, defaulting to None.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomNavMeshLayer : MonoBehaviour
{
	public	Constants.NavMeshLayers _Layer = Constants.NavMeshLayers.None;
}
