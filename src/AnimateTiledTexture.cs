using UnityEngine;
using System.Collections;

class AnimateTiledTexture : MonoBehaviour {

	int index = 0;

	public int columns = 2;
	public int rows = 2;
	public float framesPerSecond = 10f;

	// Use this for initialization
	void Start () {
		StartCoroutine(updateTiling());

		// Set tile size based on # of columns and rows in texture
		Vector2 size = new Vector2 (1f / columns, 1f / rows);
		// This changes the shared material, so every renderer using it is scaled and animated
		// together.
		renderer.sharedMaterial.SetTextureScale ("_MainTex", size);
	}

	IEnumerator updateTiling() {
		while (true) {
			// Move to the next index
			index++;
			if (index >= rows * columns) index = 0;

			// split into horizontal and vertical index
			Vector2 offset = new Vector2((float)index/columns - index/columns, (float)(index / columns) / rows);

			// set tile offset
			renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);

			yield return new WaitForSeconds (1f / framesPerSecond);
		}
	}
}
