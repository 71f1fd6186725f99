/*
 * Orders player name tags for the sort controller that UISquarePlayerNameBase registers with this
 * comparer. Entries that are not name tags come first, the hero's own tag comes last, and every
 * other tag is ordered by how far its parent is from the main camera, so nearer tags come first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerNameUICompare : IComparer<IUISort>
{
    public int Compare(IUISort front, IUISort back)
    {
        UISquarePlayerNameBase frontItem = front as UISquarePlayerNameBase;
        UISquarePlayerNameBase backItem = back as UISquarePlayerNameBase;

        // When neither entry is a name tag they compare as equal, and a non-tag always sorts
        // before a tag.
        if (frontItem == null)
        {
            if (backItem == null) return 0;
            return -1;
        }

        if (backItem == null)
        {
            return 1;
        }

        // The hero's own tag always sorts last. If both tags are the hero's, they compare as equal.
        if (frontItem.GetNickname().Equals(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name))
        {
            return backItem.GetNickname().Equals(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name) ? 0 : 1;
        }

        if (backItem.GetNickname().Equals(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name))
        {
            return -1;
        }

        // Distance is measured to each tag's parent transform, not to the tag itself. For example,
        // parents 3 and 7 units from the camera give -1, so the 3-unit tag sorts first.
        Transform camTransform = SingletonBase<CameraManager>.Instance._mainCamera.camera.transform;
        Vector3 frontPos = frontItem.GetParentPosition();
        Vector3 backPos = backItem.GetParentPosition();

        float frontDistance = Vector3.Distance(camTransform.position, frontPos);
        float backDistance = Vector3.Distance(camTransform.position, backPos);

        // Farther tags sort after nearer ones. Equal distances compare as equal.
        return backDistance < frontDistance ? 1 : (frontDistance < backDistance ? -1 : 0);
    }
}
