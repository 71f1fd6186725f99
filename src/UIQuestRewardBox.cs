/*
 * Shows a quest completion panel with the quest's name, styled by its sort type, and its gold,
 * experience and item rewards placed in the first reward slots. Create instantiates the container
 * and calls Setup. Setup looks up the quest, fills the slots, stores the open callback and the NPC
 * side, and calls Open. OpenProccess then slides the container in with a bounce tween, and the
 * tween's completion fires the stored callback once. CloseProccess destroys the particle effect
 * created in SetChild and then the container itself.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIQuestRewardBox : UIContainerBase
{
    /// <summary>
    /// Slot widgets and their item views share indices. Setup fills them from index 0 upward and
    /// hides the rest, using at most three of the five.
    /// </summary>
    private UIItem[]		_uiItems		= new UIItem[5];
    private Transform[]		_slotRewardItems = new Transform[5];

    private Transform		_container;
	private BTButton		_imgQuestNameContainer;
	private SpriteText		_txtQuestName;
    private PackedSprite    _imgHeroMark;
    private SpriteText      _txtHero;

    //NPC Position
    private QuestDialogue.NpcPosition	_npcPos;

    /// <summary>
    /// Held from Setup until the open tween completes, then cleared after it runs so it fires at
    /// most once.
    /// </summary>
    private System.Action _openComplete;

    private UIParticleController _UIQuestRewardParticle;	//±¤±Ë ÀÌÆåÆ®

    public UIQuestRewardBox()
    { }

    public static string GetDefaultName()
    {
        return "UIQuestRewardBox";
    }

    public static UIQuestRewardBox Create(
        int questSeq,
        QuestDialogue.NpcPosition npcPosition,
        System.Action openComplete)
    {
        UIQuestRewardBox ui = UIContainerBase.Create<UIQuestRewardBox>(GetDefaultName(), 351162);

        // When the base Create returns null, nothing is set up and null is returned to the caller.
        if(ui != null)
        {
            ui.Setup(questSeq, openComplete, npcPosition);
        }
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _container = transform.FindChild("_container");
        _imgQuestNameContainer = UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgQuestNameContainer");
        _imgHeroMark = UIContainerRoot.FindChildComponent<PackedSprite>(_imgQuestNameContainer.transform, "_imgHeroMark");
        _txtHero = UIContainerRoot.FindChildComponent<SpriteText>(_imgHeroMark.transform, "_txtHero");

        _txtHero.Text = LocalizationUtil.GetMent(920203401);

        _txtQuestName= UIContainerRoot.FindChildComponent<SpriteText>(_imgQuestNameContainer.transform, "_txtQuestName");        

        for(int i=0; i<_uiItems.Length; i++)
        {
            // Slot children are found by the names _slotRewardItem1 to _slotRewardItem5, so loop
            // index i maps to name suffix i+1. Each slot gets an item view placed at its origin.
            _slotRewardItems[i] = UIContainerRoot.FindChildComponent<Transform>(_container, "_slotRewardItem" + (i+1).ToString());
            _uiItems[i] = UIItem.Create(_slotRewardItems[i].transform, Vector2.zero);
        }

        //ÀÌÆåÆ®
        _UIQuestRewardParticle = UIContainerRoot.CreateChild<UIParticleController>(
            _container, 
            567704, 
            "UIQuestRewardParticle",
            new Vector3(299.5f, 94.5f, -37f));
        // The particle is registered with its resource key in _UnloadPathKeyParticle and starts
        // playing as soon as the panel is built. CloseProccess destroys it.
        if(_UIQuestRewardParticle!=null)
        {
            _UnloadPathKeyParticle.Add(_UIQuestRewardParticle, 567704);
            _UIQuestRewardParticle.Play();
        }        
    }

	private void Setup(
        int questSeq,                                   //Äù½ºÆ® Seq
        System.Action openComplete,                     //¿ÀÇÂ ÄÝ¹é
        QuestDialogue.NpcPosition npcPosition)          //NPC À§Ä¡
	{
		// An unknown quest returns before Open, so the panel is built but not opened and the
		// callback is never stored.
		RenewalQuest quest = SingletonGameObjectBase<QuestManager>.Instance.GetRenewalQuest(questSeq);
		if(quest == null)
		{
			return;
		}

        // The quest name goes through FontReplace with a colour tag, and the replaced text is what
        // gets displayed.
        Constants.FontReplace f = new Constants.FontReplace(quest._Name, "[#ffdb2b]");
        _txtQuestName.Text = f._NewText;

        //Äù½ºÆ® ÇüÅÂ¿¡ µû¶ó º¸¿©Áö´Â UI°¡ ´Ù¸§
        InitQuestStreamType(quest);

        //»óÈ² ÃÊ±âÈ­
        for(int i=0; i< _slotRewardItems.Length; i++)
        {
            // All slots are hidden first so that only the rewards found below become visible.
            _slotRewardItems[i].gameObject.SetActive(false);
        }

        //º¸»óÀ» Àû¿ë
        CompleteRewardData completeData = quest.GetRewardItemInfo();

        int gold = completeData._Gold;  //1.°ñµå : °ñµåÃ³¸®
        int xp = completeData._Xp;      //2. °æÇèÄ¡ : °æÇèÄ¡Ã³¸®
        int itemCodeForCategory = 0;
        int slotIndex = 0;

        // Slots fill in the order gold, experience, item, skipping zero amounts. For example, gold
        // 0, xp 50 and one item put experience in slot 0 and the item in slot 1.
        if(gold > 0)
        {
            itemCodeForCategory = 150021;
            _slotRewardItems[slotIndex].gameObject.SetActive(true);
            _uiItems[slotIndex].SetData(
                itemCodeForCategory,
                gold,
                0);
            slotIndex++;
        }

        if(xp > 0)
        {
            itemCodeForCategory = 150020;
            _slotRewardItems[slotIndex].gameObject.SetActive(true);
            _uiItems[slotIndex].SetData(
                itemCodeForCategory,
                xp,
                0);
            slotIndex++;
        }

        // The item slot does not advance slotIndex because it is the last reward placed.
        if(completeData != null && completeData._ItemCode > 0)
        {
            _slotRewardItems[slotIndex].gameObject.SetActive(true);
            _uiItems[slotIndex].SetData(
                completeData._ItemCode,
                completeData._ItemCount);            
        }

        _openComplete = openComplete;
        _npcPos = npcPosition;

        Open();
	}

    //Äù½ºÆ® ÇüÅÂ¿¡ µû¶ó º¸¿©Áö´Â UI°¡ ´Ù¸§
    private void InitQuestStreamType(RenewalQuest quest)
    {
        // Tutorial and Hero quests share animation frame 0 with the hero mark shown. Sub quests
        // use frame 1 and hide the mark. Any other sort type leaves both as they were.
        switch(quest._SortType)
        {
            case QuestSortType.Tutorial:
            case QuestSortType.Hero:
                _imgQuestNameContainer.PlayAnim(0);
                _imgHeroMark.gameObject.SetActive(true);
                break;
            case QuestSortType.Sub:
                _imgQuestNameContainer.PlayAnim(1);
                _imgHeroMark.gameObject.SetActive(false);
                break;
        }
    }

    protected override void OpenProccess()
    {
        // The container is anchored to the upper centre before any tween, so the slide is measured
        // from that anchored position.
        UIContainerBase.SetAnchorPosition(_container, UIConstants.Anchor.Upper_Center, null);
        Tweener tween = null;

        switch(_npcPos)
        {
            case QuestDialogue.NpcPosition.Left:
                tween = HOTween.To(
                        _container,
                        0.5f,
                        new TweenParms()
                            .Prop("localPosition", new Vector3(0, 0, 0))		// ¸ñÇ¥ À§Ä¡
                            .Ease(EaseType.EaseOutBounce)
                            .OnComplete(OpenProccessComplete));
                break;

            case QuestDialogue.NpcPosition.Right:
                // For a right-side NPC, the container is first shifted 600 units left and then
                // tweened toward x = -600 with the same bounce.
                _container.transform.localPosition += new Vector3(-600, 0, 0);
                tween = HOTween.To(
                        _container,
                        0.5f,
                        new TweenParms()
                            .Prop("localPosition", new Vector3(-600, 0, 0))		// ¸ñÇ¥ À§Ä¡
                            .Ease(EaseType.EaseOutBounce)
                            .OnComplete(OpenProccessComplete));
                break;

            // Any other NPC position creates no tween, so OpenProccessComplete is not called and
            // the open callback does not fire.
            default:
                return;
        }

        _hotweenList.Add(tween);
    }

    private void OpenProccessComplete()
    {
        if(_openComplete != null)
        {
            _openComplete();
            _openComplete = null;
        }
    }

    protected override void CloseProccess()
    {
        // The particle is destroyed through ResourceManager before the container is removed by its
        // name.
        if(_UIQuestRewardParticle != null)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_UIQuestRewardParticle.gameObject);
        }
        //destroy ui
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
}
