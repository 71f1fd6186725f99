/*
 * Creates particle effects under a fresh root object and tracks live ones by key so they can be
 * found, deleted or sized later. CreateParticle loads a resource, wraps it in a root named with a
 * running id, disables particle shadows, and initialises and plays a SimpleParticle on it. The
 * tracking dictionary maps a SimpleParticle's hash code to its root object. Lookups drop entries
 * whose object has already been destroyed, and Release destroys everything still tracked.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 파티클 매니져
/// </summary>
public class ParticleManager : SingletonGameObjectBase<ParticleManager>
{
	// 파티클 정보
    protected Dictionary<int, GameObject> _particles = new Dictionary<int, GameObject>();

    public ParticleManager() : base ()
    {
        ;
    }

    /// <summary>
    /// Shared by all instances and never reset. It makes root names unique and is passed to
    /// SimpleParticle.Init.
    /// </summary>
    static int _Uid = 0;

	// ParticleManager의 파티클 생성 팩토리
    public SimpleParticle CreateParticle(int pathKey, string prefabTag = null, Transform parent = null, System.Action eventAction = null)
    {
        // Forwards with no spawn position or rotation, so the root stays at its parent's local
        // origin.
        return CreateParticle(pathKey, prefabTag, null, null, parent, eventAction);
    }

	public SimpleParticle CreateParticle(int pathKey, string prefabTag = null, Vector3? spawnPos = null, Quaternion? rotation = null, Transform parent = null, System.Action eventAction = null)
	{
		// Returns null without creating anything when the resource does not load as a GameObject.
		GameObject prefeb = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, prefabTag, true) as GameObject;
		if (null == prefeb)
			return null;

		GameObject root = new GameObject("particle_" + _Uid);
		root.transform.position = new Vector3(0f, 0f, 0f);
		root.transform.rotation = Quaternion.identity;
		root.transform.localScale = Vector3.one;

		// Setting transform.parent keeps the world pose, so the loaded object's local position,
		// rotation and scale are reapplied to keep its own offsets relative to the new root.
		Vector3 localPos = prefeb.transform.localPosition;
		Quaternion localRot = prefeb.transform.localRotation;
		Vector3 localScale = prefeb.transform.localScale;
		prefeb.transform.parent = root.transform;
		prefeb.transform.localPosition = localPos;
		prefeb.transform.localRotation = localRot;
		prefeb.transform.localScale = localScale;

		if (null != parent)
		{
			root.transform.parent = parent;
		}
		else
		{
			root.transform.parent = transform;
		}
		// The root is zeroed relative to its parent here. An explicit spawnPos or rotation below
		// then overrides this in world space.
		root.transform.localPosition = new Vector3(0f, 0f, 0f);
		root.transform.localRotation = Quaternion.identity;

		// Includes inactive children, so systems enabled later also have shadows turned off.
		ParticleSystem[] particles = root.GetComponentsInChildren<ParticleSystem>(true);
		for (int idx = 0; idx < particles.Length; ++idx)
		{
			ParticleSystemRenderer particleRenderer = particles[idx].renderer as ParticleSystemRenderer;
			if (null != particleRenderer)
			{
				particleRenderer.castShadows = false;
				particleRenderer.receiveShadows = false;

			}
		}

		if (null != spawnPos)
		{
			root.transform.position = spawnPos.Value;
		}
		if (null != rotation)
		{
			root.transform.rotation = rotation.Value;
		}

		// A SimpleParticle already in the hierarchy is reused; otherwise one is added to the
		// loaded object. The same _Uid used for the root name goes to Init before the counter is
		// raised.
		SimpleParticle simpleParticle = root.GetComponentInChildren<SimpleParticle>();
		if (null == simpleParticle)
		{
			simpleParticle = prefeb.AddComponent<SimpleParticle>();
		}
		simpleParticle.Init(_Uid, root, simpleParticle.gameObject, prefeb, pathKey, eventAction);
		++_Uid;

        simpleParticle.Play();
		return simpleParticle;
	}

    /// <summary>
    /// 파티클 추가
    /// </summary>
    /// <param name="particle">파티클</param>
    public void AddParticle(SimpleParticle particle)
    {
        // Keyed by the SimpleParticle's hash code, and a key already present is ignored. The
        // stored value is its root object, not the component.
        if (IsExistParticle(particle.GetHashCode()))
            return;

        _particles.Add(particle.GetHashCode(), particle._RootObject);
    }

	/// <summary>
	/// 파티클 존재여부
	/// </summary>
	public bool IsExistParticle(int particleHashCode)
	{
        if (false == _particles.ContainsKey(particleHashCode))
			return false;

        // Destroyed Unity objects compare equal to null, so a stale entry is removed here and
        // reported as absent.
        if (null == _particles[particleHashCode])
		{
            _particles.Remove(particleHashCode);
			return false;
		}

		return true;
	}

	/// <summary>
	/// 파티클만 리스트에서 삭제
	/// </summary>
	public void RemoveParticle(int particleHashCode)
	{
		if (false == IsExistParticle(particleHashCode))
			return;

        // Drops only the tracking entry; the particle objects are left alive.
        _particles.Remove(particleHashCode);
	}

	/// <summary>
	/// 파티클 삭제
	/// </summary>
    /// <param name="time">시간</param>
	public void DeleteParticle(int particleHashCode, float time = 0.0f)
	{
        // The key is removed even when the object was already gone, so stale keys do not remain.
        if (IsExistParticle(particleHashCode))
            DeleteParticle(_particles[particleHashCode], time);

        _particles.Remove(particleHashCode);
	}

    /// <summary>
    /// 파티클 삭제(리소스 매니져)(프리팹에 싱글톤 파티클 스크립트가 있을 경우)
    /// </summary>
    /// <param name="obj">삭제할 파티클</param>
    /// <param name="time">시간</param>
    public void DeleteParticle(GameObject obj, float time = 0.0f)
    {
		if (null== obj)
			return;
			
        bool isDestroyParticle = false;
        SimpleParticle simpleParticle = null;

        // When a SimpleParticle with a root is found, the whole root is destroyed rather than the
        // passed child.
        simpleParticle = obj.GetComponentInChildren<SimpleParticle>();
        if (null != simpleParticle && null != simpleParticle._RootObject)
            obj = simpleParticle._RootObject;

        // With a delay, a SimpleParticle handles its own timed destruction through RealDestroy,
        // and a plain object is destroyed by ResourceManager after the delay. Without a delay, the
        // mesh object is destroyed first and then the root.
        if (time > 0.0f)
        {
            if (null != simpleParticle)
                simpleParticle.RealDestroy(time);
            else
                isDestroyParticle = true;
        }
        else
        {
            if (null != simpleParticle)
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(simpleParticle._MeshObject, 0f);
            isDestroyParticle = true;
        }

        if (isDestroyParticle)
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(obj, time);
    }

    /// <summary>
    /// 파티클 전체 삭제
    /// </summary>
    protected void DeleteParticleAll()
    {
        // The values are copied to an array before destroying them, and the dictionary is cleared
        // afterwards in one step.
        GameObject[] objs = GenericHelper.DicToArray(_particles.Values);
        for (int idx = objs.Length - 1; idx >= 0; idx--)
        {
            if (objs[idx] != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(objs[idx].gameObject, 0f);
            }
        }
        _particles.Clear();
    }

	/// <summary>
	/// 파티클 크기변경
	/// </summary>
	/// <param name="tf">타겟 오브젝트의 Transform</param>
	/// <param name="size">크기</param>
	/// <param name="child">자식포함 변경 True, 타겟만 False</param>
	public void ChangeParticleSize( Transform tf, float size, bool child = true )
	{
		// Sets the start size on this transform's ParticleSystem, then, when child is true,
		// recurses depth-first through every descendant.
		ParticleSystem pc = tf.GetComponent< ParticleSystem >();
		if( pc != null )
		{
			pc.startSize = size;
		}

		if( !child )
			return;

		for( int i = 0, count = tf.childCount; i < count; ++i )
		{
			Transform tfChild = tf.GetChild( i );
			ChangeParticleSize( tfChild, size, child );
		}
	}

	/// <summary>
	/// 릴리즈
	/// </summary>
    public override void Release()
    {
        // Destroys every tracked particle before the base release runs.
        DeleteParticleAll();

        base.Release();
    }
}
