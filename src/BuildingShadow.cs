/*
 * Shows or hides a building's shadow by toggling its whole game object.
 */
using UnityEngine;

public class BuildingShadow : MonoBehaviour
{
    public void Visible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }
}
