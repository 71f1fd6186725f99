/*
 * Heartbeat variant for the pet shop that keeps the pet preview materials apart from the
 * building's own. SetChildList splits the renderers under the building into pet materials and
 * building materials, skipping "ground" objects. The base pulse drives the building materials. The
 * pets get the same grey raised by one minus the max bound, at half alpha, so at the max they
 * reach full white.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetShopHeartBeat : BuildingHeartBeat
{
    protected List<Material> _petMaterials;
    protected float _petHeartBeatDelta;

    protected override void SetChildList(Transform parent)
    {
        _petMaterials = new List<Material>();
        // Only the first PetPreviewModel found under the parent supplies pet renderers.
        PetPreviewModel pets = parent.GetComponentInChildren<PetPreviewModel>();
        if (null != pets)
        {
            Renderer[] petRenderers = pets.GetComponentsInChildren<Renderer>();
            if (null != petRenderers)
            {
                for (int i = 0; i < petRenderers.Length; i++)
                {
                    Renderer re = petRenderers[i];
                    if (null != re && null != re.material)
                    {
                        _petMaterials.Insert(_petMaterials.Count, re.material);
                    }
                }
            }
        }

        if (null != _petMaterials)
        {
            // GetComponentsInChildren includes the parent and all descendants, so no recursion is
            // needed, unlike the base.
            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>();
            if (null != renderers)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    Renderer re = renderers[i];
                    if (null != re && null != re.material)
                    {
                        if (null != re.gameObject)
                        {
                            if (false == re.gameObject.name.Contains("ground"))
                            {
                                // Pet materials stay out of the building list so the base pulse
                                // does not overwrite their colour.
                                if (false == _petMaterials.Contains(re.material))
                                {
                                    _materialList.Add(re.material);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Computed once here, so a later SetColor does not change it; e.g. a max of 0.87 gives
        // 0.13, so pets peak at 1.0.
        _petHeartBeatDelta = 1f - _heartBeatColorMax;
    }

    protected override void Update()
    {
        base.Update();

        if (true == _heartBeat)
        {
            if (null != _petMaterials)
            {
                for (int i = 0; i < _petMaterials.Count; i++)
                {
                    // Reuses the grey base.Update just computed. If that update called Clear,
                    // _heartBeat is now false and this loop is skipped.
                    _petMaterials[i].SetColor("_Color", new Color(_heartBeatColor + _petHeartBeatDelta, _heartBeatColor + _petHeartBeatDelta, _heartBeatColor + _petHeartBeatDelta, 0.5f));
                }
            }
        }
    }

    protected override void Clear()
    {
        base.Clear();

        if (null != _materialList)
        {
            for (int i = 0; i < _materialList.Count; i++)
            {
                _materialList[i].SetColor("_Color", new Color(_heartBeatColorCenter, _heartBeatColorCenter, _heartBeatColorCenter, 1f));
            }
        }

        // Pets reset to white at 0.5 alpha instead of the centre grey.
        if (null != _petMaterials)
        {
            for (int i = 0; i < _petMaterials.Count; i++)
            {
                _petMaterials[i].SetColor("_Color", new Color(1f, 1f, 1f, 0.5f));
            }
        }
    }
}
