/*
 * Fires a one-shot trigger when a qualifying object enters its collider, then disables itself and
 * hands its object over for destruction. Other components, such as the qualification conditions,
 * poll _IsTriggerOn to learn that it fired. When _targetObject is set, only the spawned root of
 * that object can fire it. Otherwise the rules depend on three things: party play, whether
 * OnUserPlayerCheck has limited it to the hero, and whether the game object is named
 * BossDirectionTrigger. That name also pulls the hero to the trigger point when another player
 * enters. An optional marker effect is shown while the trigger waits and is swapped for a
 * vanishing effect when it fires.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObjectTrigger : MonoBehaviour
{
    public bool _IsShowEffect = false;
    protected bool _isOnlyUserPlayer = false;

    private SimpleEffect _ShowEffect = null;
    [HideInInspector]
    public SpawnObject _targetObject = null;

    protected Vector3 startDir;
    protected Player _userPlayer;

    public bool _IsTriggerOn { get; protected set; }

    protected virtual void OnTriggerEnter(Collider col)
    {
        // In target mode the entering rigidbody's ObjectBase must have the same _UniqueCode as the
        // target's root. Any other object is ignored.
        if(_targetObject !=  null)
        {
            // Before the target has spawned its root is null, so nothing can fire the trigger yet.
            if(_targetObject._ObjectRoot == null)
                return;

            if(col.attachedRigidbody == null)
                return;
            ObjectBase objectBase = col.attachedRigidbody.gameObject.GetComponent<ObjectBase>();
            if(objectBase == null)
                return;

            if(objectBase._UniqueCode == _targetObject._ObjectRoot._UniqueCode)
            {
                TriggerOn();
            }
        }
        else
        {
            // Colliders without a rigidbody leave player null. In party play they can still fire
            // the trigger through the Player tag check further down.
            Player player = col.attachedRigidbody != null ? col.attachedRigidbody.gameObject.GetComponent<Player>() : null;

            if(SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
            {
                if (player != null)
                {
                    // In solo play the hero, an AI hero or an AI puppet may enter. Once
                    // OnUserPlayerCheck has been called, only the hero fires it.
                    if (player.IsHero() || player.IsAIHero() || player.IsAIPuppet())
                    {
                        if (_isOnlyUserPlayer)
                        {
                            if (player.IsHero())
                            {
                                TriggerOn();
                            }
                        }
                        else
                        {
                            TriggerOn();
                        }

                        // When a companion reaches the boss trigger, the hero is moved to the
                        // nearest NavMesh point within 1.0 of the trigger, searching all areas
                        // (mask -1). Nothing moves if no such point is found. This runs whether or
                        // not TriggerOn ran above.
                        if(gameObject.name == "BossDirectionTrigger" && !player.IsHero())
                        {
                            NavMeshHit hit;

                            Player heroPlayer = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                            if (NavMesh.SamplePosition(transform.position, out hit, 1.0f, -1))
                            {
                                // The nav agent controller is switched off for the move and back
                                // on afterwards, so the new position is written straight to the
                                // transform.
                                heroPlayer._NavAgentController.enabled = false;
                                heroPlayer.transform.position = hit.position;
                                heroPlayer._NavAgentController.enabled = true;
                            }
                        }
                    }    
                }
            }
            else
            {
                if (player != null)
                {
                    // In party play the boss trigger fires for any entrant whose IsPlayer() is
                    // true. A non-hero entrant again pulls the hero to the trigger point.
                    if(gameObject.name == "BossDirectionTrigger")
                    {
                        if (player.IsPlayer())
                        {
                            TriggerOn();

                            if (!player.IsHero())
                            {
                                NavMeshHit hit;

                                Player heroPlayer = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                                if (NavMesh.SamplePosition(transform.position, out hit, 1.0f, -1))
                                {
                                    heroPlayer._NavAgentController.enabled = false;
                                    heroPlayer.transform.position = hit.position;
                                    heroPlayer._NavAgentController.enabled = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With the hero restriction on, a non-hero is refused only while the hero
                        // exists and is alive. If the hero is dead or missing, any player can fire
                        // the trigger.
                        bool bTriggerOn = true;
                        if(_isOnlyUserPlayer)
                        {
                            if(!player.IsHero() &&(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null && !SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._IsDie))
                                bTriggerOn = false;
                        }

                        if(bTriggerOn)
                            TriggerOn();
                    }
                }
                else if (col.gameObject.tag == "Player")
                {
                    TriggerOn();
                }
            }
        }
    }

    public void Awake()
    {
        // ExecuteInEditMode makes Awake run in the editor too, and the isPlaying check keeps the
        // marker effect from being spawned there.
        if(Application.isPlaying)
        {
            if (_IsShowEffect)
            {
                ShowPointEffect();
            }
        }
    }

    /// <summary>
    /// Call this before entry to limit firing to the hero; nothing in this class clears the flag
    /// again.
    /// </summary>
    public void OnUserPlayerCheck()
    {
        _isOnlyUserPlayer = true;
    }

    /// <summary>
    /// Disabling the collider first stops further OnTriggerEnter calls, so the trigger fires once.
    /// _IsTriggerOn then stays true for pollers, and the object is passed to
    /// ResourceManager.DestroyObject with 1.0f as the second argument.
    /// </summary>
    protected virtual void TriggerOn()
    {
        collider.enabled = false;
        _IsTriggerOn = true;

        DestroyEffect();
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject, 1.0f);
    }

    private void ShowPointEffect()
    {
        // Any earlier marker is removed first, so each trigger keeps at most one.
        if(_ShowEffect != null)
        {
            DestroyEffect();
        }

        _ShowEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550161, "AssetBundleCacheAutoDelete", transform.position);
    }

    private void DisAppearEffect()
    {
        SimpleEffect tempEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550162, "AssetBundleCacheAutoDelete", transform.position);

        if(tempEffect != null)
        {
            // The vanishing effect destroys itself half a second after its clip length; for
            // example, a 2.0 second clip is removed after 2.5 seconds.
            float fTime = tempEffect.GetClipLength();
            tempEffect.SelfDestroy(fTime + 0.5f);
        }
    }

    void DestroyEffect()
    {
        // The vanishing effect plays only when a marker was showing, so triggers with
        // _IsShowEffect off fire without any effect.
        if(_ShowEffect == null)
            return;

        _ShowEffect.SelfDestroy(0.0f);
        _ShowEffect = null;

        DisAppearEffect();
    }

    void Update()
    {
        
    }
}
