/*
 * Places a lock overlay with a level requirement on a UI element. Create loads a prefab through
 * the resource manager, adds this component if the prefab lacks it, and calls Setup. Setup
 * attaches the overlay to the target, picks a sprite, size and offsets by lock type, and writes
 * "Lv. N" into the label. Setup uses the sprite and label fields that Awake fills through
 * SetChild.
 */
using UnityEngine;
using System.Text;

public class UIImgContentsLock : UIContainerRoot {

    /// <summary>
    /// Chooses the sprite, its size and where the overlay and label sit in Setup.
    /// </summary>
    public enum LockType
    {
        Building,
        Button1,
        Button2,
        Tab,
        CashShop,
    }

    protected SimpleSprite _imgLock;
    protected SpriteText _txtLock;

    public static UIImgContentsLock Create(Transform target, LockType lockType, int lockValueCode)
    {
        GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351235, null, true) as GameObject;
        UIImgContentsLock imgContentsLock = go.GetComponent<UIImgContentsLock>();
        if (null == imgContentsLock)
            imgContentsLock = go.AddComponent<UIImgContentsLock>();
        imgContentsLock.Setup(target, lockType, lockValueCode);

        return imgContentsLock;
    }

	protected void Awake()
	{
        SetChild();
	}

    protected void SetChild()
    {
        _imgLock = FindChildComponent<SimpleSprite>(transform, "_imgLock");
        // The label is searched under the lock image, not the root, so in the prefab it must be a
        // descendant of _imgLock.
        _txtLock = FindChildComponent<SpriteText>(_imgLock.transform, "_txtLock");
    }

    public void Setup(Transform target, LockType lockType, int lockValueCode)
    {
        // Assigning transform.parent keeps the world scale, so the next line resets local scale to
        // 1 to match the new parent.
        transform.parent = target;
        transform.localScale = new Vector3(1f, 1f, 1f);
        // Reads the "value" entry for lockValueCode from the data table as a float;
        // Convert.ToInt32 rounds half to even, so 4.5 becomes 4.
        int lockLv = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(lockValueCode, "value"));
        switch (lockType)
        {
            case LockType.Building:
                ChangeSimpleSprite(_imgLock, 150030, 190, 91);
                transform.localPosition = new Vector3(0f, -1f, -10f);
                _txtLock.transform.localPosition = new Vector3(0f, -5f, -10f);
                break;

            case LockType.Button1:
                ChangeSimpleSprite(_imgLock, 150031, 124, 71);
                transform.localPosition = new Vector3(0f, 2f, -10f);
                _txtLock.transform.localPosition = new Vector3(0f, -5f, -10f);
                break;

            case LockType.Button2:
                ChangeSimpleSprite(_imgLock, 567780, 165, 67);
                transform.localPosition = new Vector3(0f, 2f, -10f);
                _txtLock.transform.localPosition = new Vector3(0f, -5f, -10f);
                break;
            case LockType.Tab:
                ChangeSimpleSprite(_imgLock, 150032, 175, 65);
                transform.localPosition = new Vector3(0f, 10f, -10f);
                // Tab and CashShop keep the label's current x (CashShop moves it 18 right), while
                // the other types centre it at x 0.
                _txtLock.transform.localPosition = new Vector3(_txtLock.transform.localPosition.x, -7f, _txtLock.transform.localPosition.z);
                break;
            case LockType.CashShop:
                ChangeSimpleSprite(_imgLock, 150034, 140, 58);
                transform.localPosition = new Vector3(0f, 6f, -10f);
                _txtLock.transform.localPosition = new Vector3(_txtLock.transform.localPosition.x + 18f, -4f, _txtLock.transform.localPosition.z);
                break;
        }
        // A level of 15 gives "Lv. 15"; a lock type outside the switch still gets this text but
        // keeps the prefab's sprite and position.
        StringBuilder str = new StringBuilder();
        str.Append("Lv. ");
        str.Append(lockLv);
        _txtLock.Text = str.ToString();
        str.Length = 0;
    }
}
