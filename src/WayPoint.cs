/*
 * Marks a gameplay point and, during play, can show an effect at its position that lasts until the
 * component is destroyed.
 */
using UnityEngine;

//Game Play Way Point Control
public class WayPoint : MonoBehaviour {
	public bool _IsShowEffect;
    SimpleEffect _ShowEffect;
    
	public WayPoint() { }

    public void Awake()
    {
        if (Application.isPlaying)
        {
			if (_IsShowEffect)
			{
				ShowPointEffect();
			}
        }
    }

    public void OnDestroy()
    {
        if (Application.isPlaying)
        {
            DestroyEffect();
        }
    }

	private void ShowPointEffect()
	{
		// Destroying any held effect first keeps at most one effect for each waypoint.
		if (_ShowEffect != null)
		{
			DestroyEffect();
		}

		_ShowEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550158,
                                                                                  "AssetBundleCacheAutoDelete",
			                                                                      transform.position);
	}

    public void DestroyEffect()
    {
        if (_ShowEffect == null)
        {
            return;
        }

        _ShowEffect.SelfDestroy();
        // Clearing the reference makes a second call, such as the one from OnDestroy, return
        // early.
        _ShowEffect = null;
    }
}
