/*
 * Loads a badge prefab, adding this component if it is missing. It parents the badge to the target
 * with unit scale at the given local position.
 */
using UnityEngine;

public class UIImgNewBadge : UIContainerRoot {

    public static UIImgNewBadge Create(Transform target, Vector3 position)
    {
        GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351031, null, true) as GameObject;
        UIImgNewBadge imgNewBadge = go.GetComponent<UIImgNewBadge>();
        if (null == imgNewBadge)
            imgNewBadge = go.AddComponent<UIImgNewBadge>();
        imgNewBadge.Setup(target, position);

        return imgNewBadge;
    }

    public void Setup(Transform target, Vector3 position)
    {
        transform.parent = target;
        // Setting transform.parent keeps the world scale, so this resets the scale relative to the
        // target.
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;
    }
}
