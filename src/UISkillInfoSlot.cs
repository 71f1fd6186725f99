/*
 * Pooled prefab root for a skill info slot; it only resets its scale.
 */
using UnityEngine;

public class UISkillInfoSlot : UIContainerRoot
{

    public UISkillInfoSlot()
	{
	}

    public static int GetPrefabPathKey() { return 351232; }
    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
