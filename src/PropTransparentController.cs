/*
 * Fades a prop to translucent while a rigidbody tagged BuildingArea is inside its trigger, and
 * back when it leaves. Fading out switches every material under the prop to a ghost shader, except
 * on objects with "shadow" in their name, and records the original shaders. A SmoothCalculator
 * then moves the alpha towards 0.2 or 1.0 each frame, and the originals return only after the fade
 * back to 1.0 ends. Visible and Invislble stop each other's coroutine, so only the latest
 * direction runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PropTransparentController : MonoBehaviour
{
	SmoothCalculator _smoothCalcucator;
	/// <summary>
	/// Keys are the switched materials; each value is the shader the material had when it was first
	/// recorded.
	/// </summary>
	Dictionary<Material, Shader> _oriShaderList = new Dictionary<Material, Shader>();
	Shader _alphaShader;
	Shader _twoSideAlphaShader;
	
	void Awake()
	{
		_smoothCalcucator = new SmoothCalculator();
		// Starts fully opaque, so the first fade begins at 1.0.
		_smoothCalcucator.SetCurrentValue(1.0f);
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Colliders without an attached rigidbody have no tag to match.
		if(col.attachedRigidbody == null)
			return;

		switch(col.attachedRigidbody.tag)
		{
			case "BuildingArea":
				Invislble();
				break;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.attachedRigidbody == null)
			return;

		switch(col.attachedRigidbody.tag)
		{
			case "BuildingArea":
				Visible();
				break;
		}
	}

    public void Visible()
    {
        // The string form is used because the coroutines are started by name, and StopCoroutine by
        // name only stops those.
        StopCoroutine("InvisibleProccess");
        StartCoroutine("VisibleProccess");
    }

	public void Invislble()
	{
		StopCoroutine("VisibleProccess");
		StartCoroutine("InvisibleProccess");
	}

	IEnumerator InvisibleProccess()
	{
		SetGhostShaders();
		// Starts from the current alpha, so reversing in the middle of a fade continues from where
		// the other fade stopped.
		_smoothCalcucator.Init(_smoothCalcucator.currentValue, 0.2f, 1.0f);
		
		while(!TransprentProccess())
		{
			yield return new WaitForEndOfFrame();	
		}
	}
	
	IEnumerator VisibleProccess()
	{
		_smoothCalcucator.Init(_smoothCalcucator.currentValue, 1.0f, 1.0f);
		
		while(!TransprentProccess())
		{
			yield return new WaitForEndOfFrame();	
		}
		
		// If Invislble interrupts before the fade completes, this line is never reached and the
		// ghost shaders stay.
		SetOriShader();
	}
	
	bool TransprentProccess()
	{
		if(true == _smoothCalcucator.finishSmooth)
		{
			return true;
		}

		_smoothCalcucator.Update(Time.deltaTime * 3.0f , 0.05f);

		foreach(KeyValuePair<Material, Shader> shader in _oriShaderList)
		{
			// RGB is set to white along with the alpha, so any colour tint in _Color is replaced.
			shader.Key.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, _smoothCalcucator.currentValue));
		}

		return false;
	}
	
	public void SetGhostShaders()
	{
        // The prop's own renderer goes first. The ContainsKey check below keeps the first-seen
        // shader for any material already recorded, e.g. on a repeat fade.
        SetGhostShader(renderer);

		Renderer[] childRenderers = transform.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < childRenderers.Length; i++)
		{
			SetGhostShader(childRenderers[i]);
		}
	}

    protected void SetGhostShader(Renderer re) 
    {
        if (null == re)
        {
            return;
        }

        if (true == re.gameObject.name.Contains("shadow"))
        {
            return;
        }

        if (null == _alphaShader)
        {
            // Both ghost shaders are looked up by name only once and then cached.
            _alphaShader = Shader.Find("BRARANO/Building/PropGhost");
        }

        if (null == _twoSideAlphaShader)
        {
            _twoSideAlphaShader = Shader.Find("BRARANO/Building/PropTwoSideGhost");
        }

        if (null != re.materials)
        {
            for (int i = 0; i < re.materials.Length; i++)
            {
                if (false == _oriShaderList.ContainsKey(re.materials[i]))
                {
                    _oriShaderList.Add(re.materials[i], re.materials[i].shader);
                }

                // Materials using the two-sided texture shader get the two-sided ghost shader; all
                // others get the plain one.
                if (re.materials[i].shader.name == "BRARANO/Unlit/TextureTwoSide")
                {
                    re.materials[i].shader = _twoSideAlphaShader;
                }
                else
                {
                    re.materials[i].shader = _alphaShader;
                }
            }
        }
    }
	
	void SetOriShader()
	{
		foreach(KeyValuePair<Material, Shader> shader in _oriShaderList)
		{
			// Restores each recorded shader and opaque white; the entries stay in the map
			// afterwards.
			shader.Key.shader = _oriShaderList[shader.Key];
			shader.Key.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
		}
	}
}
