/*
 * Fades a revive effect in on the active child renderers: Init saves each renderer's material,
 * swaps in a dissolve material and resets the timer. Update advances the color each frame until
 * the target is near, then runs the completion callback, restores the saved materials and removes
 * the component when self-destroy is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AppearObject : MonoBehaviour
{
    public bool _IsOn { get; protected set; }

    protected Renderer[] _renderers;
    /// <summary>
    /// Original material per renderer, filled before the swap so ReturnColor can put each one back
    /// after the effect.
    /// </summary>
    protected Dictionary<Renderer, Material> _materials;
    protected float _fromValue;
    protected float _toValue;
    protected float _elapsedTime;
    protected Action _action;

    protected float _completeValue = 0.1f;
    protected float _appearTime = 1;
    protected float _appearTimeRatio = 1;
    protected bool _selfDestroy = true;

    private void Awake()
    {
        _IsOn = false;
    }

    public void SetSelfDestroy(bool destroy)
    {
        _selfDestroy = destroy;
    }

    public void SetCompleteAction(Action action)
    {
        _action = action;
    }

    public void Init(float from = 0f, float to = 1f, float appearTime = 1f, float completeValue = 0.1f)
    {
        _materials = new Dictionary<Renderer, Material>();

        _renderers = gameObject.GetComponentsInChildren<Renderer>(false);

        if (_renderers == null)
        {
            Destroy(this);
            return;
        }

        for (int i = 0; i < _renderers.Length; i++)
        {
            if (_renderers[i].material != null)
            {
                _materials.Add(_renderers[i], _renderers[i].material);
            }
        }

        _fromValue = from;
        _toValue = to;
        _appearTime = appearTime;
        // The reciprocal is cached for UpdateColor, so appearTime is expected to be positive.
        _appearTimeRatio = 1 / _appearTime;
        _completeValue = completeValue;
        _elapsedTime = 0f;

        Shader backupShader = Shader.Find("BRARANO/Revive");

        for (int i = 0; i < _renderers.Length; i++)
        {
            if (_renderers[i].material != null)
            {
                Material material = new Material(backupShader);

                Texture2D tex = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(99993) as Texture2D;

                material.SetTexture("_DissolveTex", tex);
                // Each renderer gets a random offset in 1 to 10 on both axes, so the dissolve
                // pattern differs between parts.
                material.SetTextureOffset("_DissolveTex", new Vector2(UnityEngine.Random.Range(1f, 10f), UnityEngine.Random.Range(1f, 10f)));
                material.SetTexture("_MainTex", _renderers[i].material.mainTexture);
                _renderers[i].material = material;
            }
        }

        // Applying a zero step writes the starting value before the first frame.
        UpdateColor(0);

        _IsOn = true;
    }

    protected bool UpdateColor(float deltaTime)
    {
        _elapsedTime += deltaTime;

        // Linear progress: from 0, to 1 and appearTime 2 give 0.5 after one second.
        float diff = (_toValue - _fromValue) * (_elapsedTime * _appearTimeRatio);

        for (int i = 0; i < _renderers.Length; i++)
        {
            if (_renderers[i].material != null)
            {
                _renderers[i].material.color = new Color(_fromValue + diff, 1, 1);
            }
        }

        // With completeValue 0.1 the example above finishes at 0.9, after 1.8 seconds; when to is
        // not above from, this holds on the first Update.
        if (_toValue - (_fromValue + diff) <= _completeValue)        // 출력을 완전히 시켜 버림
        {
            return false;
        }

        return true;
    }

    protected void Update()
    {
        if (!_IsOn)
        {
            return;
        }

        if (!UpdateRevive(Time.deltaTime))
        {
            if (_action != null)
            {
                _action();
            }

            // The callback runs first, then the original materials return before the component is
            // switched off.
            ReturnColor();
            DestroyObject();
        }
    }

    protected bool UpdateRevive(float deltaTime)
    {
        if (!UpdateColor(deltaTime))
        {
            return false;
        }

        return true;
    }

    protected void ReturnColor()
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            if (_renderers[i].material != null)
            {
                _renderers[i].material = _materials[_renderers[i]];
            }
        }
    }

    protected virtual void DestroyObject()
    {
        _IsOn = false;

        if (_selfDestroy)
        {
            Destroy(this);
        }
    }
}
