using UnityEngine;

/// <summary>
/// Draws a magenta forward line in the editor when the x scale is above 0.5.
/// </summary>
public class SwordSplitBillboard : MonoBehaviour {

    // Update is called once per frame
    void LateUpdate () {
	}

    private void OnDrawGizmos()
    {
        if (transform.localScale.x > 0.5f)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(transform.position, transform.position + transform.forward * 50f);
        }
    }
}
