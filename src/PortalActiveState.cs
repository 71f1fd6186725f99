/*
 * Active state that, on each Update where part 1 is not playing an animation, starts a new
 * one-shot idle clip chosen at random.
 */
using UnityEngine;

public class PortalActiveState : BuildingActiveState
{
    public PortalActiveState(BuildingBase owner)
        : base(owner)
    {
    }

    public override void Update()
    {
        if (false == _owner._BuildingAniController.IsPlayingAni(_owner.GetPartsName(1)))
        {
            PlayIdleAni();
        }        
    }

    protected void PlayIdleAni()
    {
        string aniName = "_idle";

        // The integer Random.Range excludes the max, giving 1 to 9: values 1 to 6 choose "_idle01"
        // (6 in 9) and 7 to 9 choose "_idle02".
        int random = Random.Range(1, 10);
        if( random < 7)
        {
            aniName += "01";
        }
        else
        {
            aniName += "02";
        }

        _owner._BuildingAniController.Play(_owner.GetPartsName(1), aniName, WrapMode.Once);
    }
}
