/*
 * Wraps the GameObject's legacy Animation component. It turns short clip names into full names by
 * adding a prefix, plays clips with a speed, wrap mode and optional start time, and returns how
 * long playback will take. The event methods wrap the current clip name and a payload in
 * AnimationEvent messages for the owner, or act directly on the main camera (shakes, FOV and
 * look-at tweens), the QTE manager or effects. For NPC owners it takes a snapshot of the renderer
 * shaders on the first Initialize and restores them on later Initialize or Reset calls. Most event
 * methods do nothing until Initialize has set an owner.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class AnimationControllerBase : MonoBehaviour
{
    /// <summary>
    /// Setting this to true makes the next Update call Animation.Play() with no name, which plays
    /// the component's default clip, and then clears the flag.
    /// </summary>
    public bool _IsPlay = false;

    /// <summary>
    /// Full, prefixed name of the last clip started through the Play overloads. The current-clip
    /// speed, time and event methods all look up the animation state by this name.
    /// </summary>
    protected string _currentClipName;

    #region prop

    public string _CurrentClipName
    {
        get { return _currentClipName; }
    }


    /// <summary>
    /// 재생 상태
    /// </summary>
    public bool _IsPlaying
    {
        get
        {
            // Without an Animation component this reports not playing instead of failing.
            if (this.animation != null)
            {
                return this.animation.isPlaying;
            }

            return false;
        }
    }

    /// <summary>
    /// 애니메이션 컴포넌트 레퍼런스
    /// </summary>
    public Animation _AniComponent
    {
        get
        {
            return this.animation;
        }
    }

    /// <summary>
    /// 현재 클립 레퍼런스
    /// </summary>
    public AnimationState _CurClip
    {
        get
        {
            // The Animation indexer gives null for a name that has no state, so this returns null
            // until a known clip has been played.
            if (this.animation[_currentClipName] != null)
            {
                return this.animation[_currentClipName];
            }

            return null;
        }
    }

    public string _PathPrefix
    {
        get;
        protected set;
    }

    public string _ClipNamePrefix
    {
        get;
        protected set;
    }

    #endregion

    

    protected ObjectBase _owner = null;


    public bool IsPlaying(string clipName)
    {
        // The name is prefixed first, so callers pass the short clip name.
        return animation.IsPlaying(GetClipFullName(clipName));
    }

    /// <summary>
    /// Maps each renderer's transform name to the shader its material had when the snapshot was
    /// taken. It is created only for NPC owners and is null otherwise.
    /// </summary>
    protected Dictionary<string, Shader> _originShaders;

    void BackupShaders(GameObject obj)
    {
        // Inactive children are included, so hidden renderers are captured as well.
        Renderer[] rendererList = obj.GetComponentsInChildren<Renderer>(true);
        if (rendererList != null)
        {
            for (int i = 0; i < rendererList.Length; i++)
            {
                // Entries are keyed by transform name. When several renderers share a name, only
                // the first one's shader is stored, and restoring gives all of them that shader.
                if (rendererList[i].material != null && !_originShaders.ContainsKey(rendererList[i].transform.name))
                    _originShaders.Add(rendererList[i].transform.name, rendererList[i].material.shader);
            }
        }
    }

    public void RestoreShaders(GameObject obj)
    {
        Renderer[] rendererList = obj.GetComponentsInChildren<Renderer>(true);
        if (rendererList != null)
        {
            for (int i = 0; i < rendererList.Length; i++)
            {
                if (rendererList[i].material != null && _originShaders.ContainsKey(rendererList[i].transform.name))
                {
                    // Restores the shader from the snapshot. Renderers whose names were not
                    // captured are left as they are.
                    rendererList[i].material.shader = _originShaders[rendererList[i].transform.name];
                    // After the shader swap, any material that exposes _ToonShade gets the
                    // resource manager's toon cube map assigned again.
                    if (rendererList[i].material.HasProperty("_ToonShade"))
                    {
                        rendererList[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
                    }
                }
            }
        }
    }
    #region public

    /// <summary>
    /// 사용전 계약서 작성.
    /// </summary>
    public virtual void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
    {
        _owner = owner;
        _ClipNamePrefix = clipNamePrefix;
        // GetClipFullName reads _ClipNamePrefix, so every name-based play call depends on this
        // assignment.
        _PathPrefix = pathPrefix;

        NpcRootBase npc = _owner as NpcRootBase;

        if (npc != null)
        {
            // i only need to backup once before npc visible is set
            // do not insert any level 3 check like if (param == something)
            if (_originShaders == null)
            {
                _originShaders = new Dictionary<string, Shader>();
                BackupShaders(gameObject);
            }
            else
            {
                RestoreShaders(gameObject);
            }
        }

        // AlwaysAnimate keeps the animation running even when its renderers are off-screen.
        animation.cullingType = AnimationCullingType.AlwaysAnimate;
    }

    public void Reset()
    {
        _owner = null;
        _ClipNamePrefix = string.Empty;
        _PathPrefix = string.Empty;

        // Shaders are restored before the snapshot is dropped, so the renderers are left with
        // their snapshotted shaders.
        if (_originShaders != null)
        {
            RestoreShaders(gameObject);
            _originShaders.Clear();
            _originShaders = null;
        }

        animation.Stop();

        animation.cullingType = AnimationCullingType.AlwaysAnimate;
    }

    /// <summary>
    /// 마지막 설정된 애니메이션 클립을 재생합니다.
    /// </summary>
    public virtual void Play()
    {
        // Replays the stored clip with whatever speed and wrap mode its state already has. It uses
        // a plain Play without cross-fading and does not end the actor's animation movement.
        if (string.IsNullOrEmpty(_currentClipName))
        {
            return;
        }

        animation.Play(_currentClipName);
    }

    /// <summary>
    /// 에니메이션 클립을 재생합니다.
    /// </summary>
    /// <param name="clipName"></param>
    public virtual void Play(string clipName, bool forced = false)
    {
        // Defaults to speed 1 and Loop and discards the returned duration.
        Play(clipName, 1, WrapMode.Loop, forced);
    }

    /// <summary>
    /// 에니메이션 클립을 재생합니다.
    /// </summary>
    /// <param name="clipName"></param>
    /// <param name="mode"></param>
    /// <returns>애니메이션 클립 길이</returns>
    public virtual float Play(string clipName, WrapMode mode, bool forced = false)
    {
        return Play(clipName, 1, mode, forced);
    }

    /// <summary>
    /// 에니메이션 클립을 재생합니다.
    /// </summary>
    /// <param name="clipName"></param>
    /// <param name="aniSpeed"></param>
    public virtual float Play(string clipName, float aniSpeed, bool forced = false)
    {
        return Play(clipName, aniSpeed, WrapMode.Loop, forced);
    }

    /// <summary>
    /// 에니메이션 클립을 재생합니다.
    /// </summary>
    /// <param name="clipName">클립 이름</param>
    /// <param name="aniSpeed">재생 속도</param>
    /// <param name="mode">반복 여부</param>
    /// <returns></returns>
    public virtual float Play(string clipName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        // Delegates to PlayByFullName, so an empty name or a missing clip both return -1 instead
        // of throwing.
        string targetClipFullName = GetClipFullName(clipName);
        return PlayByFullName(targetClipFullName, aniSpeed, mode, forced);
    }

    /// <summary>
    /// 에니메이션 클립을 재생합니다.
    /// </summary>
    /// <param name="clipName">클립 이름</param>
    /// <param name="aniSpeed">재생 속도</param>
    /// <param name="startTime">시작 시점</param>
    /// <param name="mode">반복 여부</param>
    /// <returns></returns>
    public virtual float Play(string clipName, float aniSpeed, float startTime, WrapMode mode, bool forced = false)
    {
        string targetClipFullName = GetClipFullName(clipName);

        // An empty resolved name (null or empty input) returns -1 before anything is touched.
        if (string.IsNullOrEmpty(targetClipFullName))
        {
            return -1;
        }

        // Unlike PlayByFullName, this overload throws for a clip the component doesn't have
        // instead of returning -1.
        if (animation[targetClipFullName] == null)
        {
            throw new Exception(("animation is nulll : " + targetClipFullName));
        }

        

        // Masks the owner's type with the Actor flag. An owner carrying that flag that really is
        // an Actor has its current animation movement ended before the new clip starts.
        Constants.ObjectType type = _owner != null ? (_owner._ObjectType & Constants.ObjectType.Actor) : 0;

        if (_owner != null && type != 0x0)
        {
            Actor actor = _owner as Actor;
            if (actor != null && actor._AnimationMoving != null)
            {
                actor._AnimationMoving.AnimationMovingEnd();
            }
        }

        // Speed, wrap mode and start time are written to the state before playback begins.
        animation[targetClipFullName].speed = aniSpeed;
        animation[targetClipFullName].wrapMode = mode;
        animation[targetClipFullName].time = startTime;

        // Without forcing, a Once clip starts at once with Play and other wrap modes blend in with
        // CrossFade. Forcing always uses Play.
        if (forced == false)
        {
            if (mode == WrapMode.Once)
            {
                animation.Play(targetClipFullName);
            }
            else
            {
                animation.CrossFade(targetClipFullName);
            }
        }
        else
        {
            animation.Play(targetClipFullName);
        }

        _currentClipName = targetClipFullName;

        // Returns the real-time duration, which is length divided by speed. A 2-second clip at
        // speed 0.5 returns 4, and at speed 2 it returns 1. At speed 1 the division is skipped,
        // and at speed 0 the float division gives infinity for a nonzero length.
        if (animation[targetClipFullName].speed == 1)
        {
            return animation[targetClipFullName].length;
        }
        else
        {
            return (animation[targetClipFullName].length / animation[targetClipFullName].speed);
        }
    }

    /// <summary>
    /// 애니메이션 클립을 재생합니다. 주의!FullName 사용!
    /// </summary>
    /// <param name="clipName">풀클립 이름</param>
    /// <param name="aniSpeed">재생 속도</param>
    /// <param name="mode">반복 여부</param>
    /// <returns>애니메이션 클립 길이</returns>
    public virtual float PlayByFullName(string clipFullName, float aniSpeed, WrapMode mode, bool forced = false)
    {
        // No prefix is added here, so the caller must pass the full clip name.
        if (string.IsNullOrEmpty(clipFullName))
        {
            return -1;
        }

        // A missing clip is logged and reported as -1, the same value returned for an empty name.
        if (animation[clipFullName] == null)
        {
            Debug.LogError("animation is nulll : " + clipFullName);
            return -1;
        }

    

        Constants.ObjectType type = _owner != null ? (_owner._ObjectType & Constants.ObjectType.Actor) : 0;

        if (_owner != null && type != 0x0)
        {
            Actor actor = _owner as Actor;
            if (actor != null && actor._AnimationMoving != null)
            {
                actor._AnimationMoving.AnimationMovingEnd();
            }
        }

        // This path does not set the state's time.
        animation[clipFullName].speed = aniSpeed;
        animation[clipFullName].wrapMode = mode;
        if (forced == false)
        {
            if (mode == WrapMode.Once)
            {
                animation.Play(clipFullName);
            }
            else
            {
                animation.CrossFade(clipFullName);
            }
        }
        else
        {
            animation.Play(clipFullName);
        }
        _currentClipName = clipFullName;

        if (animation[clipFullName].speed == 1)
        {
            return animation[clipFullName].length;
        }
        else
        {
            return (animation[clipFullName].length / animation[clipFullName].speed);
        }
    }

    /// <summary>
    /// Returns the raw clip length, ignoring the state's speed, and 0 for a missing clip rather
    /// than the -1 that Play returns.
    /// </summary>
    public virtual float GetClipPlayTime(string clipName)
    {
        return GetClipPlayTimeByFullName(GetClipFullName(clipName));
    }

    public virtual float GetClipPlayTimeByFullName(string clipFullName)
    {
        AnimationClip clip = this.animation.GetClip(clipFullName);

        if (clip == null)
        {
            return 0.0f;
        }

        return clip.length;
    }

    /// <summary>
    /// True only when the component holds a clip under the prefixed name.
    /// </summary>
    public virtual bool IsHaveClip(string clipName)
    {
        string clipFullName = GetClipFullName(clipName);

        AnimationClip key = this.animation.GetClip(clipFullName);

        if (key != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 애니메이션풀 클립 배열에 아이템 추가.
    /// </summary>
    /// <param name="newClip">추가될 새 클립</param>
    /// <param name="clipName">추가될 클립 이름</param>
    protected void AddClip(AnimationClip newClip, string clipName)
    {
        animation.AddClip(newClip, clipName);
    }

    public void LoadFishingAnimation(string clipName, int pathKey)
    {
        // The key must resolve to an AnimationClip, since its name is read straight away. The clip
        // is registered under the asset's own name, not under clipName.
        AnimationClip clip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey) as AnimationClip;
        AddClip(clip, clip.name);

    }

    /// <summary>
    /// 애니메이션 풀클립 이름 추출.
    /// </summary>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public string GetClipFullName(string clipName)
    {
        // Null or empty input gives an empty string, which makes the Play overloads return -1.
        if (string.IsNullOrEmpty(clipName))
        {
            return string.Empty;
        }

        // The name is returned as given when joining it with the prefix leaves it unchanged, as
        // with an empty prefix. Otherwise the prefix is put in front, so prefix "hero_" and "run"
        // give "hero_run".
        if (clipName == GameUtil.MakeString(_ClipNamePrefix, clipName))
        {
            return clipName;
        }

        StringBuilder strBuil = new StringBuilder();
        strBuil.Append(_ClipNamePrefix);
        strBuil.Append(clipName);

        return strBuil.ToString();
    }

    /// <summary>
    /// 애니메이션 정지
    /// </summary>
    public virtual void Stop()
    {
        // Stops every clip but keeps _currentClipName, so the parameterless Play can start it
        // again.
        animation.Stop();
    }

    public virtual void SetCureentClipSpeed(float speed)
    {
        // Valid only after a clip has been played, because the state is looked up by the stored
        // name without a null check.
        animation[_currentClipName].speed = speed;
    }

    public virtual void SetCureentClipTime(float time)
    {
        animation[_currentClipName].time = time;
    }

    public virtual float GetAnimaionSpeed()
    {
        // Reports 0 before any clip has been played; after that it returns the speed last set on
        // the current state.
        if (string.IsNullOrEmpty(_currentClipName))
        {
            return 0;
        }

        return animation[_currentClipName].speed;
    }

    public void SetAnimationsMultiplySpeed(float multiply)
    {
    }

    #endregion

    #region AnimationEvent

    public virtual void StartAttackEvent(int keyIndex)
    {
        if (_owner != null)
        {
            // Each event method sends its message to the owner with the owner as the sender. Every
            // message carries the current clip name, an event type and a payload. Nothing is sent
            // while there is no owner.
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.Attack, keyIndex));
        }
    }
    public virtual void MovingStartEvent(int keyIndex)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.MovingStart, keyIndex));
        }
    }

    public virtual void StartAniEvent()
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.StartAni, 0));
        }
    }

    public virtual void EndAniEvent()
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.EndAni, 0));
        }
    }

    public virtual void SpwanEffectEvent(string effectName)
    {
        if (_owner != null)
        {
            // String payloads are lowercased before sending, so "Fx_Hit" reaches the owner as
            // "fx_hit".
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.SpawnEffect, effectName.ToLower()));
        }
    }

    public virtual void SpwanParticleEvent(string particleName)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.SpawnParticle, particleName.ToLower()));
        }
    }

    public virtual void PlaySoundEvent(string soundName)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.PlaySound, soundName.ToLower()));
        }
    }

    public virtual void MovingEndEvent(int keyIndex)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.MovingEnd, keyIndex));
        }
    }

    public virtual void SpasticityEvent(int keyIndex)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.Spasticity, keyIndex));
        }
    }

    public virtual void OtherEvent(string eventType)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.Other, eventType.ToLower()));
        }
    }


    public void ShakeCamera()
    {
        // Only AI heroes are skipped here; a null owner still shakes the camera, with a fixed 0.05
        // duration.
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.001f, 0.01f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.05f, ShakeOption.Randomize);
    }

    public void WeekShakeCamera(float time)
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }
        // The weak, normal and strong presets differ only in the first shake option (0.001, 0.002,
        // 0.003). They share 0.04, a randomized shake and a decreasing amplitude.
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.001f, 0.04f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(time, ShakeOption.Randomize, ShakeAmpOption.Decrease);
    }
    public void NormalkShakeCamera(float time)
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.002f, 0.04f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(time, ShakeOption.Randomize, ShakeAmpOption.Decrease);
    }
    public void StrongShakeCamera(float time)
    {
        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.003f, 0.04f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(time, ShakeOption.Randomize, ShakeAmpOption.Decrease);
    }

    /// <summary>
    /// fieldOfView, time, easeType
    /// </summary>
    public void ChangeCameraFOV(string info)
    {
        // With no owner, or when the owner is an AI hero or a puppet, the camera is left alone.
        if (_owner == null || (_owner != null && (_owner.IsAIHero()||_owner.IsPuppet())))
        {
            return;
        }

        float targetFOV = 0;
        float time = 0;

        EaseType et = EaseType.Linear;

        // Expects "fov,time,easeType", for example "30,0.5,2". With fewer than three fields the
        // target stays 0, which leads to the reset branch below.
        string[] param = info.Split(new char[] { ',' });
        if (param.Length > 2)
        {
            targetFOV = Convert.ToSingle(param[0]);
            time = Convert.ToSingle(param[1]);
            et = (EaseType)Convert.ToInt32(param[2]);
        }

        // A zero or negative target snaps the field of view straight to 25.3 without a tween.
        if (targetFOV <= 0.0f)
        {
            SingletonBase<CameraManager>.Instance._mainCamera._camera.fieldOfView = 25.3f;
            return;
        }

        // This tween is not stored in _curPlayTween, so the look-at methods never kill it.
        HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera._camera, time, new TweenParms().Prop("fieldOfView", targetFOV).Ease(et));
    }

    /// <summary>
    /// distance, time, easeType
    /// </summary>
    public void ChangeCameraLookAt(string info)
    {
        if (_owner == null || (_owner != null && (_owner.IsAIHero()||_owner.IsPuppet())))
        {
            return;
        }

        float targetDistance = 0;
        float time = 0;

        EaseType et = EaseType.Linear;

        // Expects "distance,time,easeType". Nothing happens unless the distance is nonzero and the
        // time is positive, as with "2,0.3,0".
        string[] param = info.Split(new char[] { ',' });
        if (param.Length > 2)
        {
            targetDistance = Convert.ToSingle(param[0]);
            time = Convert.ToSingle(param[1]);
            et = (EaseType)Convert.ToInt32(param[2]);
        }

        if (targetDistance != 0.0f && time > 0)
        {
            SingletonBase<CameraManager>.Instance._mainCamera._ForwardAccelerationMoveSpeed = 0.01f;
            SingletonBase<CameraManager>.Instance._mainCamera._ForwardMoveSpeed = 0.001f;

            // The camera's follow speeds and the owner's current forward are set before the
            // distance tween starts.
            SingletonBase<CameraManager>.Instance._mainCamera._FlolowObjectPrevFoward = _owner.transform.forward;

            // Kills any earlier look-at tween so that two tweens never drive _LookAtDistance at
            // the same time.
            if (_curPlayTween != null)
            {
                HOTween.Kill(_curPlayTween);
                _curPlayTween = null;
            }



            _curPlayTween = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera, time, new TweenParms().Prop("_LookAtDistance", targetDistance)
                .Ease(et));
        }

    }

    public void RevertCameraLookAt(string info)
    {
        if (_owner == null || (_owner != null && (_owner.IsAIHero() || _owner.IsPuppet())))
        {
            return;
        }

        float time = 0;

        EaseType et = EaseType.Linear;

        string[] param = info.Split(new char[] { ',' });
        // Expects "time,easeType". A missing or non-positive time does nothing, and then the reset
        // in ResetCameraLookAtInfo does not run either.
        if (param.Length > 1)
        {
            time = Convert.ToSingle(param[0]);
            et = (EaseType)Convert.ToInt32(param[1]);
        }

        if (time > 0)
        {
            if (_curPlayTween != null)
            {
                HOTween.Kill(_curPlayTween);
                _curPlayTween = null;
            }

            // Tweens the distance back to 0, then ResetCameraLookAtInfo clears the follow speeds
            // once the tween completes.
            _curPlayTween = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera, time, new TweenParms().Prop("_LookAtDistance", 0)
                .Ease(et).OnComplete(ResetCameraLookAtInfo));
        }
    }

    public void ResetCameraLookAtInfo()
    {
        if (_owner == null)
        {
            return;
        }

        // This runs as a tween callback, and UnityEngine.Object equality reports a destroyed
        // component as null, so the check stops work on a destroyed controller.
        if (this == null)
        {
            return;
        }

        SingletonBase<CameraManager>.Instance._mainCamera._ForwardAccelerationMoveSpeed = 0;
        SingletonBase<CameraManager>.Instance._mainCamera._ForwardMoveSpeed = 0;
        SingletonBase<CameraManager>.Instance._mainCamera._LookAtDistance = 0;
        SingletonBase<CameraManager>.Instance._mainCamera._FlolowObjectPrevFoward = _owner.transform.forward;
    }

    public void VeryStrongShakeCamera(float time)
    {
        // Uses the largest shake option of the presets (0.005) and, unlike them, also skips
        // puppets and a null owner.
        if (_owner == null || (_owner != null && (_owner.IsAIHero()||_owner.IsPuppet())))
        {
            return;
        }
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.005f, 0.04f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(time, ShakeOption.Randomize, ShakeAmpOption.Decrease);
    }

	public void SetShakeCamera(int type)
	{
		if(_owner == null || (_owner != null && (_owner.IsAIHero()||_owner.IsPuppet())))
		{
		    return;
		}

        if (_owner != null)
        {
            // Passes the shake type on to the owner as a message instead of shaking the camera
            // here.
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.SetShakeValue, type));
        }

	}

    public void SetStiffTime(float time)
    {
        if (_owner == null || (_owner != null && (_owner.IsAIHero()||_owner.IsPuppet())))
        {
            return;
        }

        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.SetStiffTime, time));
        }
    }

    #region QTE


    public void StartSlowEvent( string slowInfo)
    {
        if (_owner == null)
        {
            return;
        }

        // The AI-hero and puppet exclusion applies only to player owners; other owners still start
        // a QTE.
        if (_owner.IsPlayer())
        {
            if (_owner.IsAIHero()||_owner.IsPuppet())
            {
                return;
            }

        }
     
        string[] param = slowInfo.Split(new char[] { ',' });
        // Expects "slowTime,keepTime". Extra fields are ignored, and with fewer than two fields
        // nothing happens.
        if (param.Length >= 2)
        {
            float slowTime = Convert.ToSingle(param[0]);
            float keepTime = Convert.ToSingle(param[1]);

            SingletonGameObjectBase<QTEManager>.Instance.StartQTE(slowTime, keepTime);
        }
    }

    public void StartPlayerCriticalEvent(string slowInfo)
    {
        if (_owner == null)
        {
            return;
        }

        // Only heroes that are neither AI nor puppets can start the critical QTE.
        if (_owner.IsHero())
        {
            if (_owner.IsAIHero()||_owner.IsPuppet())
            {
                return;
            }
        }
        else
        {
            return;
        }

        string[] param = slowInfo.Split(new char[] { ',' });
        if (param.Length >= 2)
        {
            float slowTime = Convert.ToSingle(param[0]);
            float keepTime = Convert.ToSingle(param[1]);

            bool result = SingletonGameObjectBase<QTEManager>.Instance.StartPlayerCriticalQTE(slowTime, keepTime);
            // When the QTE starts and slowTime is below 1, an effect is created on the owner. Its
            // deletion is then requested with a 0.2 delay, using its hash code as the key.
            if (result && slowTime < 1)
            {
                SimpleEffect challengeEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550405, "AssetBundleCacheAutoDelete", _owner.transform, null);
                if (challengeEffect != null)
                {
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(challengeEffect.GetHashCode(), 0.2f);
                    challengeEffect = null;
                }
              
            }
        }
    }
    #endregion

    
    public void SetSkillInvincible(int onoff)
    {
        if (_owner == null)
        {
            return;
        }
        Actor actor = _owner as Actor;
        if (actor != null)
        {
            // A value of 0 turns invincibility off and any other value turns it on. Owners that
            // are not Actors are ignored.
            if (onoff == 0)
            {
                actor.SetSkillInvincible(false);
            }
            else
            {
                actor.SetSkillInvincible(true);
            }
        }
    }


    public void SetOustTest(string info)
    {
        if (_owner != null)
        {
            // Unlike the other string events, this payload is passed on without lowercasing.
            _owner.OnMessage(_owner, new AnimationEvent(_currentClipName, AnimationEventType.OustTest, info));
        }
    }

    /// <summary>
    /// 타격시 번쩍 연출.
    /// </summary>
    public void HitFlash()
    {
        if (_owner == null)
        {
            return;
        }

        if (_owner != null && _owner.IsAIHero())
        {
            return;
        }

        Vector3 objPos = gameObject.transform.position;

        // Starts from Camera.main and switches to the camera manager's camera when one is set.
        Transform camPos = Camera.main.transform;

        if (SingletonBase<CameraManager>.Instance._mainCamera != null)
        {
            camPos = SingletonBase<CameraManager>.Instance._mainCamera.transform;
        }

        if (_owner != null)
        {
            objPos = _owner.transform.position;
        }

       
        // dir points from the owner toward the camera. The flash is placed 0.02 units from the
        // camera toward the owner and turned to face along dir.
        Vector3 dir = (camPos.position - objPos).normalized;

        SimpleEffect simpleEffect =
            SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.HitBlink), 
            "AssetBundleCacheAutoDelete", 
            SingletonBase<CameraManager>.Instance._mainCamera.transform.position - dir * 0.02f, null);

        if (simpleEffect != null)
        {
            simpleEffect.transform.forward = dir;

            // Reuses or adds a TraceObject on the effect root and passes it the camera and the
            // effect's current offset from the camera.
            TraceObject trace = simpleEffect._RootObject.GetComponent<TraceObject>();
            if (trace == null)
            {
                trace = simpleEffect._RootObject.AddComponent<TraceObject>();
            }
            if (trace != null)
            {
                trace.SetOffset(camPos, simpleEffect.transform.position - camPos.position);
            }
        }
    }
    
    public void SetDetect(int onoff)
    {        
        if (_owner != null)
        {
            // 0 clears detection and any other value sets it.
            _owner._IsDetect = onoff == 0 ? false : true;
        }
    }

    public void ChangeAniSpeed(float speed)
    {
	    // Unlike SetCureentClipSpeed, this checks that the state exists, so an unknown current
	    // clip is ignored.
	    if (animation[_currentClipName] != null)
        {
            animation[_currentClipName].speed = speed;
        }
    }
    #endregion


    protected void Update()
    {
        // The flag is consumed on use, so each true value triggers one Play.
        if (_IsPlay)
        {
            animation.Play();
            _IsPlay = false;
        }
    }

	/// <summary>
	/// The look-at tween currently running, shared by ChangeCameraLookAt and RevertCameraLookAt so
	/// that each kills the other's tween before starting its own.
	/// </summary>
	private Tweener _curPlayTween;
}
