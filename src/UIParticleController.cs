using UnityEngine;

/// <summary>
/// UI particle effect object: plays and stops every particle system under it and sizes the
/// effect to the UI element it sits on (one unit per pixel on the UI camera).
/// </summary>
public class UIParticleController : MonoBehaviour
{
    public void Play()
    {
        gameObject.SetActive(true);
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }
    }

    public void Stop()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Stop();
        }
    }

    public void SetResize(float size)
    {
        transform.localScale = new Vector3(size, size, size);
    }
}
