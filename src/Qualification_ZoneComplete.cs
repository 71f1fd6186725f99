/*
 * Completes when its zone reports completion. At that moment it opens up to two NavMesh layers for
 * every Player actor by updating its nav agent controller's walkableMask through
 * GameUtil.SetMarkedShift.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Qualification_ZoneComplete : QualificationBase
{
    public Qualification_ZoneComplete()
    {
    }

    public ZoneController _TargetZone;
    public Constants.NavMeshLayers _OnLayerNear = Constants.NavMeshLayers.None;
    public Constants.NavMeshLayers _OnLayerNearFar = Constants.NavMeshLayers.None;

    protected void OnNavMeshLayer(Constants.NavMeshLayers layer)
    {
        // None means there is no layer to change.
        if (layer == Constants.NavMeshLayers.None)
            return;

        // In party play, a layer equal to the stage controller's last layer is skipped.
        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
        {
            Constants.NavMeshLayers stageLayer = _TargetZone._StageController.GetLastLayer();
            if (stageLayer != Constants.NavMeshLayers.None && stageLayer == layer)
                return;
        }
        
        List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
        for (int i = 0; i < actorList.Count; i++)
        {
            Player player = actorList[i] as Player;

            if (player != null)
            {
                if(player._NavAgentController != null)
                    player._NavAgentController.walkableMask = GameUtil.SetMarkedShift(player._NavAgentController.walkableMask, (int)layer, true);
            }
        }
    }

    protected override void CheckQualification()
    {
        if (_TargetZone == null)
            return;

        // Complete only sets the flag, so both layer updates still run in this same call. They run
        // once, because polling stops afterwards.
        if (_TargetZone.IsComplete())
        {
            Complete();
            OnNavMeshLayer(_OnLayerNear);
            OnNavMeshLayer(_OnLayerNearFar);
        }
    }
}
