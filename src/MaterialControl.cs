/*
 * Animates properties of a renderer's shared material, also in the editor. Each LateUpdate maps
 * elapsed time to a progress from 0 to 1, evaluates the curve of lerps[i] at that progress, and
 * writes the lerped float or color to PropertyNames[i].
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class MaterialControl : MonoBehaviour
{
	public Renderer renderer;

	public float duration;

	public float time;

	[SerializeField]
	public List<string> PropertyNames;

	[SerializeField]
	public List<lerpdata> lerps;

	private void Awake()
	{
		if (PropertyNames == null)
		{
			PropertyNames = new List<string>();
		}
		if (lerps == null)
		{
			lerps = new List<lerpdata>();
			Debug.LogError("New Lerp");
		}
		time = 0f;
	}

	private void Start()
	{
		renderer = GetComponent<Renderer>();
	}

	private void LateUpdate()
	{
		// With duration 2 and time 0.5, progress is 0.25; after 2 seconds it stays clamped at 1.
		float progress = time / duration;
		if (progress < 0f)
		{
			progress = 0f;
		}
		if (progress > 1f)
		{
			progress = 1f;
		}
		for (int i = 0; i < PropertyNames.Count; i++)
		{
			float t = lerps[i].curve.Evaluate(progress);
			switch (lerps[i].type)
			{
			case lerpdata.lerptype.Float:
			{
				float floatValue = Mathf.Lerp(lerps[i].from, lerps[i].to, t);
				renderer.sharedMaterial.SetFloat(PropertyNames[i], floatValue);
				break;
			}
			case lerpdata.lerptype.Color:
			{
				Color value = Color.Lerp(lerps[i].fromcolor, lerps[i].tocolor, t);
				renderer.sharedMaterial.SetColor(PropertyNames[i], value);
				break;
			}
			}
		}
		time += Time.deltaTime;
	}
}
