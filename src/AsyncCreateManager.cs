using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spreads the making of hit effects and monster HP bars over frames: requests wait in queues and
/// Update makes one of each per frame. It also marks the caching pass - the first monster of each
/// type runs one silent hit, buff and area check so that their resources are loaded before the
/// fight - through _CurCachingType, which the hit paths check to skip what would show.
/// </summary>
public class AsyncCreateManager : SingletonGameObjectBase<AsyncCreateManager>
{
    private class BeatenEffectRequest
    {
        public ObjectBase _Owner;
        public int _Index;
        public int _PathKey;
        public string _Tag;
        public Vector3 _Position;
        public float _Scale;
        public Vector3 _OffsetPos;
        public Transform _Parent;
        public Vector3 _ParentPos;
    }

    private class HpbarRequest
    {
        public NpcRootBase _Npc;
        public float _Height;
        public float _Ratio;
    }

    /// <summary>
    /// The type whose caching pass is running; null otherwise.
    /// </summary>
    public Type _CurCachingType;

    private HashSet<Type> _cachedTypes = new HashSet<Type>();
    private List<BeatenEffectRequest> _beatenEffectRequests = new List<BeatenEffectRequest>();
    private Queue<HpbarRequest> _hpbarRequests = new Queue<HpbarRequest>();

    /// <summary>
    /// True the first time a type asks: that monster runs the caching pass; its kind never again.
    /// </summary>
    public bool IsCachingType(Type type)
    {
        return _cachedTypes.Add(type);
    }

    /// <summary>
    /// Queues the hit effect of the owner's slot index. A request still waiting for the same slot
    /// takes the new place instead, so a slot is made once.
    /// </summary>
    public void AddBeatenEffect(ObjectBase owner, int index, int pathKey, string tag, Vector3 position, float scale = 1f, Vector3 offsetPos = default(Vector3), Transform parent = null, Vector3 parentPos = default(Vector3))
    {
        BeatenEffectRequest request = _beatenEffectRequests.Find(r => r._Owner == owner && r._Index == index);
        if (request == null)
        {
            request = new BeatenEffectRequest();
            request._Owner = owner;
            request._Index = index;
            _beatenEffectRequests.Add(request);
        }
        request._PathKey = pathKey;
        request._Tag = tag;
        request._Position = position;
        request._Scale = scale;
        request._OffsetPos = offsetPos;
        request._Parent = parent;
        request._ParentPos = parentPos;
    }

    /// <summary>
    /// Plays a made hit effect again; with a position it moves there first (facing offsetPos and
    /// following parent when they are given), without one it plays where it is.
    /// </summary>
    public void ResetBeatenEffect(GameObject effect, Vector3? position = null, float scale = 1f, Vector3 offsetPos = default(Vector3), Transform parent = null, Vector3 parentPos = default(Vector3))
    {
        if (effect == null)
        {
            return;
        }
        if (position != null)
        {
            Place(effect, position.Value, scale, offsetPos, parent, parentPos);
        }
        Play(effect);
    }

    /// <summary>
    /// Queues the HP bar of a field monster, set on it when made.
    /// </summary>
    public void AddHpbar(NpcRootBase npc, float height, float ratio)
    {
        HpbarRequest request = new HpbarRequest();
        request._Npc = npc;
        request._Height = height;
        request._Ratio = ratio;
        _hpbarRequests.Enqueue(request);
    }

    private void Update()
    {
        CreateNextBeatenEffect();
        CreateNextHpbar();
    }

    private void CreateNextBeatenEffect()
    {
        while (_beatenEffectRequests.Count > 0)
        {
            BeatenEffectRequest request = _beatenEffectRequests[0];
            _beatenEffectRequests.RemoveAt(0);
            if (request._Owner == null || request._Owner._beatenEffects == null)
            {
                continue;
            }

            GameObject effect = request._Owner._beatenEffects[request._Index];
            if (effect == null)
            {
                effect = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(request._PathKey, request._Tag, true) as GameObject;
                if (effect == null)
                {
                    return;
                }
                effect.transform.parent = transform;
                request._Owner._beatenEffects[request._Index] = effect;
            }
            Place(effect, request._Position, request._Scale, request._OffsetPos, request._Parent, request._ParentPos);
            Play(effect);
            return;
        }
    }

    private void CreateNextHpbar()
    {
        while (_hpbarRequests.Count > 0)
        {
            HpbarRequest request = _hpbarRequests.Dequeue();
            if (request._Npc == null || request._Npc._IsDie)
            {
                continue;
            }
            request._Npc.SetHpBar(UICtnHpBarEnemyNotOutline.Create(request._Npc, new Vector3(0f, request._Height, 0f), request._Ratio));
            return;
        }
    }

    private static void Place(GameObject effect, Vector3 position, float scale, Vector3 offsetPos, Transform parent, Vector3 parentPos)
    {
        effect.transform.position = position;
        effect.transform.localScale = Vector3.one * scale;
        if (offsetPos.sqrMagnitude > 0f)
        {
            effect.transform.rotation = Quaternion.LookRotation(offsetPos);
        }

        if (parent != null)
        {
            TraceObject traceObject = effect.GetComponent<TraceObject>();
            if (traceObject == null)
            {
                traceObject = effect.AddComponent<TraceObject>();
            }
            traceObject.SetOffset(parent, position - parentPos, null);
        }
    }

    private static void Play(GameObject effect)
    {
        effect.SetActive(true);
        ParticleController particleController = effect.GetComponent<ParticleController>();
        if (particleController == null)
        {
            particleController = effect.AddComponent<ParticleController>();
        }
        particleController.Play();
    }

    public override void Release()
    {
        _beatenEffectRequests.Clear();
        _hpbarRequests.Clear();
        _CurCachingType = null;
        base.Release();
    }
}
