/*
 * Adds a ParticleController to this GameObject and ties its playback speed to the root actor's
 * animation. One coroutine waits until a player actor's animation speed is zero, freezes the
 * particles and starts a second coroutine. That one waits until the speed is no longer zero and
 * sets the particle speed to the actor's attack speed. Both loops end after their one switch, so
 * each Init follows a single freeze and resume.
 */
using UnityEngine;
using System.Collections;

public class SimpleParticleController : MonoBehaviour
{
    Actor _root;

    public ParticleController _ParticleController
    {
        get;
        protected set;
    }
    public void Init(Actor root, string clipName)
    {
        if (root != null)
        {
            _root = root;
        }

        _ParticleController = gameObject.AddComponent<ParticleController>();
        // Started by name, so StopCoroutine with the same string can end it.
        StartCoroutine("CheckSpasticity");
    }

    IEnumerator CheckSpasticity()
    {
        while (true)
        {
            // Yields first, so checking begins on the frame after Init.
            yield return null;
            if (_root.IsPlayer() && _root._AnimationController.GetAnimaionSpeed() == 0f)
            {
                _ParticleController.SetPlaySpeed(0f);
                StartCoroutine("RecoverySpasticity");
                break;
            }

        }
    }
    IEnumerator RecoverySpasticity()
    {
        while (true)
        {
            yield return null;
            if (_root.IsPlayer() && _root._AnimationController.GetAnimaionSpeed() != 0f)
            {
                // Resumes at the actor's attack speed, not at whatever speed the particles had
                // before the freeze.
                _ParticleController.SetPlaySpeed(_root._AtkSpeed);
                break;
            }

        }
    }
}
