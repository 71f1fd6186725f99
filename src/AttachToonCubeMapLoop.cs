/*
 * Each frame, until a pass finds at least one match, walks this object's whole hierarchy and adds
 * an AttachToonCubeMap component to every renderer whose material has a _ToonShade property,
 * optionally setting its color to black.
 */
using UnityEngine;

public class AttachToonCubeMapLoop : MonoBehaviour
{
	public bool		_SetColor;

	bool			_isAttach;

	private void Attach( Transform transform )
	{
		if( transform.renderer != null && transform.renderer.material != null && transform.renderer.material.HasProperty( "_ToonShade" ) == true )
		{
			transform.gameObject.AddComponent<AttachToonCubeMap>();
			// This is set only on a match, so a pass that finds nothing is repeated on the next
			// frame.
			_isAttach = true;

			if( _SetColor == true && transform.renderer.material.HasProperty( "_Color" ) == true )
			{
				transform.renderer.material.color = new Color( 0, 0, 0 );
			}
		}

		for( int i=0; i<transform.childCount; ++i )
		{
			Attach( transform.GetChild(i) );
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if( _isAttach == false )
		{
			Attach( transform );
		}
	}
}
