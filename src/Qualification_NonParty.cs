/*
 * Completes on the first check outside party play. In party play it stays incomplete and keeps
 * polling.
 */
using UnityEngine;

public class Qualification_NonParty : QualificationBase
{
    public Qualification_NonParty()
    {
    }

    protected override void CheckQualification()
    {
        if(SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
        {
            Complete();
        }
    }
}
