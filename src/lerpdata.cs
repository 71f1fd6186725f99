/*
 * Serializable settings for one MaterialControl property: type chooses between the float pair from
 * and to and the color pair fromcolor and tocolor.
 */
using System;
using UnityEngine;

[Serializable]
public class lerpdata
{
	public enum lerptype
	{
		Float,
		Color
	}

	[SerializeField]
	public lerptype type;

	/// <summary>
	/// Maps progress from 0 to 1 onto the lerp factor.
	/// </summary>
	[SerializeField]
	public AnimationCurve curve;

	[SerializeField]
	public float from;

	[SerializeField]
	public float to;

	[SerializeField]
	public Color fromcolor;

	[SerializeField]
	public Color tocolor;
}
