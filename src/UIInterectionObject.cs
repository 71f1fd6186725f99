/*
 * Shows a lower-right action button for whatever world object the hero can currently interact
 * with. EnableActionButton stores the target, shows the screen with a sound and picks an icon
 * through GetIconPathKey, which finds building icons through GetEnterBuildingCode. A tap puts the
 * hero in idle and runs the target's interaction of its current type. DisableActionButton hides
 * the whole container.
 */
using Constants;
using Holoville.HOTween;
using UnityEngine;

public class UIInterectionObject : UIContainerBase
{
    private const float ANIM_TIME = 0.3f;
    private Transform _lowerRightContainer;
    private UIButton _btnAction;
    private SimpleSprite _imgBuildingIcon;
    private ObjectBase _interectionTargetObject;
    /// <summary>
    /// The button's scale from when it was created is read in _Awake. It is the end value of the
    /// pop tween in ChangeIcon.
    /// </summary>
    private float _initScaleX;
    private float _initScaleY;

    public static string GetDefaultName()
    {
        string str = "UIInterectionObject";
        return str;
    }

    public static UIInterectionObject Create()
    {
        UIInterectionObject interectionObject = UIContainerBase.Create<UIInterectionObject>(GetDefaultName(), 0x56d85, false, null);
        return interectionObject;
    }

    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = false;
    }

    protected override void _Awake()
    {
        this.DisableActionButton();
        this._initScaleX = this._btnAction.transform.localScale.x;
        this._initScaleY = this._btnAction.transform.localScale.y;
    }

    protected override void SetChild()
    {
        this._lowerRightContainer = UIContainerRoot.FindChildComponent<Transform>(base.transform, "_lowerRightContainer");
        SetAnchorPosition(this._lowerRightContainer, UIConstants.Anchor.Lower_Right);
        this._btnAction = UIContainerRoot.AddInputDelegate<UIButton>(this._lowerRightContainer, "_btnAction", new EZInputDelegate(this.OnClickAction));
        this._imgBuildingIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(this._btnAction.transform, "_imgBuildingIcon");
    }

    public void EnableActionButton(ObjectBase obj)
    {
        this._interectionTargetObject = obj;
        // The sound and activation happen only when the container goes from hidden to shown. Calls
        // made while it is visible just retarget the button and swap the icon.
        if (!base.gameObject.activeInHierarchy)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_building, 1f, false);
            base.gameObject.SetActive(true);
        }
        this.ChangeIcon(this.GetIconPathKey(obj));
    }

    private int GetIconPathKey(ObjectBase obj)
    {
        int pathKey = 0;
        int buildingCode = 0;
        // The first switch fills in keys for building and statue entry, and the second sets the
        // same fixed key for quest talk and touch. Any other type leaves the key at 0, so
        // ChangeIcon hides the icon.
        InterectionType possibleInterectionType = obj._ObjectInterectionController.GetPossibleInterectionType();
        switch (possibleInterectionType)
        {
            case InterectionType.EnterBuilding:
                buildingCode = this.GetEnterBuildingCode(obj);
                // The icon key is read from the data table row of the building. If no building
                // code was found, the lookup uses 0.
                pathKey = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buildingCode, "icon_img_key");
                break;

            case InterectionType.EnterStatue:
                pathKey = 0x24a7d;
                break;
        }
        switch (possibleInterectionType)
        {
            case InterectionType.TalkToQuest:
            case InterectionType.Touch:
                pathKey = 0x24a7d;
                break;
        }
        return pathKey;
    }

    private int GetEnterBuildingCode(ObjectBase obj)
    {
        int buildingCode = 0;
        // NPCs map to the building they own, and buildings map to their own code. An NPC without a
        // building, or any other category, gives 0.
        CodeTableCategory category = Constans.GetCategory(obj._ObjectCode);
        switch (category)
        {
            case CodeTableCategory.NPC:
            {
                VillageNpcBase npc = obj as VillageNpcBase;
                if ((npc != null) && (npc._OwnedBuilding != null))
                {
                    buildingCode = npc._OwnedBuilding._ObjectCode;
                }
                break;
            }
            case CodeTableCategory.Building:
                buildingCode = obj._ObjectCode;
                break;
        }
        return buildingCode;
    }

    public void ChangeIcon(int pathKey)
    {
        // The running scale tween is killed, the button snaps to 0.7 and then eases back to its
        // initial size over 0.3 seconds with an elastic overshoot. The target z scale is taken
        // from the container, not from the button.
        HOTween.Kill(this._btnAction.transform);
        this._btnAction.transform.localScale = new Vector3(0.7f, 0.7f, this._btnAction.transform.localScale.z);
        base._hotweenList.Add(HOTween.To(this._btnAction.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(this._initScaleX, this._initScaleY, base.transform.localScale.z)).Ease(EaseType.EaseOutElastic)));
        if (pathKey <= 0)
        {
            this._imgBuildingIcon.gameObject.SetActive(false);
        }
        else
        {
            // The old texture is cleared before the new sprite for pathKey is loaded, and then the
            // icon is shown.
            this._imgBuildingIcon.SetTexture(null);
            base.ChangeSimpleSprite(this._imgBuildingIcon, pathKey, 0x6d, 0x58, false, null, true);
            this._imgBuildingIcon.gameObject.SetActive(true);
        }
    }

    public void DisableActionButton()
    {
        base.gameObject.SetActive(false);
    }

    private void OnClickAction(ref POINTER_INFO ptr)
    {
        // Only a tap triggers the action; other pointer events on the button are ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
            if (player != null)
            {
                player.ChangeState(ObjectState.ActorIdle, true, new object[0]);
            }
            // All other targeted controls are released except this pointer, then the click
            // animation, sound and button animation play.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
            this._btnAction.animation.Play();
            // The interaction type is asked for again at tap time rather than taken from when the
            // icon was chosen.
            InterectionType possibleInterectionType = this._interectionTargetObject._ObjectInterectionController.GetPossibleInterectionType();
            this._interectionTargetObject._ObjectInterectionController.Interection(possibleInterectionType);
        }
    }
}
