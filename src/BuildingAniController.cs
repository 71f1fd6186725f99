/*
 * Plays named clips on a building's animated parts. Initialize indexes every Animation component
 * under this transform, inactive ones included, by its object's name. The Play overloads look a
 * part up in that index and play the clip whose name is the part name plus the clip suffix. The
 * query and Stop methods read the same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingAniController : AnimationControllerBase
{
    protected Dictionary<string, Animation> _partsAnimations = new Dictionary<string, Animation>();

    public override void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
    {
        _owner = owner;
        _PathPrefix = pathPrefix;
        
        Animation[] anis = transform.GetComponentsInChildren<Animation>(true);

        foreach (Animation ani in anis)
        {
            // When two parts share a name, the first one returned by GetComponentsInChildren keeps
            // the slot and later ones are skipped.
            if (true == _partsAnimations.ContainsKey(ani.transform.name))
            {
                continue;
            }

            _partsAnimations.Add(ani.transform.name, ani);
        }
    }

    public void Play(string partsName, string clipName)
    {
        // The shorter overloads default the speed to 1.0 and the wrap mode to Once.
        Play(partsName, clipName, 1.0f, WrapMode.Once);
    }

    public void Play(string partsName, string clipName, WrapMode mode)
    {
        Play(partsName, clipName, 1.0f, mode);
    }

    public void Play(string partsName, string clipName, float aniSpeed)
    {
        Play(partsName, clipName, aniSpeed, WrapMode.Once);
    }

    public void Play(string partsName, string clipName, float aniSpeed, WrapMode mode)
    {
        // An unknown part or a missing clip returns silently with no effect.
        if (false == _partsAnimations.ContainsKey(partsName))
        {
            return;
        }

        // For example, part "wheel" with clip "_idle" looks up the clip "wheel_idle".
        string aniClipname = partsName + clipName;

        if (null == _partsAnimations[partsName].GetClip(aniClipname))
        {
            return;
        }

        _partsAnimations[partsName][aniClipname].speed = aniSpeed;
        _partsAnimations[partsName][aniClipname].wrapMode = mode;

        // Once clips start immediately with Play; every other wrap mode blends in with CrossFade.
        if (mode == WrapMode.Once)
        {
            _partsAnimations[partsName].Play(aniClipname);
        }
        else
        {
            _partsAnimations[partsName].CrossFade(aniClipname);
        }
    }

    public bool IsExsitParts(string partsName)
    {
        if (false == _partsAnimations.ContainsKey(partsName))
        {
            return false;
        }

        return true;
    }

    public bool IsPlayingAni(string partsName)
    {
        if(_partsAnimations.ContainsKey(partsName))
        {
            return _partsAnimations[partsName].isPlaying;
        }

        return false;
    }

    /// <summary>
    /// True as soon as any single part is playing.
    /// </summary>
    public bool IsPlayAniAllParts()
    {
        foreach (Animation ani in _partsAnimations.Values)
        {
            if(ani.isPlaying)
            {
                return true;
            }
        }

        return false;
    }

    public void Stop(string partsName)
    {
        if (_partsAnimations.ContainsKey(partsName))
        {
            _partsAnimations[partsName].Stop();
        }
    }

    public List<string> GetAniParts()
    {
        // Returns a new list, so changing it leaves the index untouched.
        return new List<string>(_partsAnimations.Keys);
    }
}
