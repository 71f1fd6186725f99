/*
 * Shows one quest dialogue at a time as paged NPC text at the bottom of the screen, with the
 * background art, NPC portrait and buttons chosen from a QuestDialogue. Show reuses the existing
 * container or creates one, and Setup looks up the quest type in QuestManager, then lays out the
 * backgrounds, exit button, NPC, text pages and input block. ShowMent splits the localized text
 * into pages on blank lines, and each tap on the text background steps through _mentList. On the
 * last page, a Normal dialogue keeps tap-to-finish, while Give and Reward dialogues open a reward
 * box whose callback reveals the Confirm or Complete button. Every finishing path (last tap,
 * Confirm, Complete, Exit) ends in MentCompleteProcess, which lets QuestDialogueController clear
 * this dialogue and try the next one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// 퀘스트 대화 UI
/// </summary>
public class UIQuestMent : UIContainerBase
{
    /// <summary>
    /// 최소 유지 시간
    /// </summary>
    const float _minOpenedTime = 0.5f;

    #region Container
    // Left
    Transform _upperLeftContainer;
    
    //Right
    Transform _upperRightContainer;

    // Center
    Transform _middleCenterContainer;

    Transform _lowerCenterContainer;
    Transform _lowerLeftContainer;

    Transform _mentContainer;
    #endregion

    #region UI Control

    UIButton _uiBtnMentBackground;
    PackedSprite _imgHeroQuestBackGroundLeft;
    PackedSprite _imgHeroQuestBackGroundRight;
    PackedSprite _imgSubQuestBackGroundLeft;
    PackedSprite _imgSubQuestBackGroundRight;

    PackedSprite   _uiImgNext;
    
    SimpleSprite    _uiImgNpc;

    SpriteText _uitxtNpcName;
    SpriteText _uitxtMent;
    SpriteText _uitxtNext;

    UIButton _uiBtnComplete;
	UIButton _uiBtnConfirm;
	UIButton _uiBtnExit;

	UIButton _uiInputBlock;

	#endregion

    #region Local Field

    /// <summary>
    /// Pages of the current ment, filled by ShowMent; _mentIdx is the page now on screen.
    /// </summary>
    List<string> _mentList = new List<string>( );
    int _mentIdx;

    QuestDialogue _questDialogue;
    
    /// <summary>
    /// Realtime stamp set in OpenProccess; ClickMentButton compares against it.
    /// </summary>
    float _currentOpenedTime = 0;

	/// <summary>
	/// Looping bob tween of the next arrow; while it is non-null, ShowNextImgae will not start a
	/// second one.
	/// </summary>
	Tweener _imgNextTweener = null;

    #endregion



    /// <summary>
    /// Character size read from the prefab in SetChild, restored before each new ment because a
    /// page's font tag may have changed it.
    /// </summary>
    float _defaultFontSize;

	#region UI

	public static string GetDefaultName( )
	{
		return "UIQuestMent";
	}
    
    /// <summary>
    /// Reuses the container registered under GetDefaultName when there is one and only re-runs
    /// Setup on it, so OpenProccess and the open timestamp are not renewed for a reused UI.
    /// </summary>
    public static UIQuestMent Show(QuestDialogue questDialogue) 
	{
		UIQuestMent ui = null;
		
		if( SingletonGameObjectBase< UIControlManager >.Instance.IsExistUIContainer( GetDefaultName( ) ) )
		{
            ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIQuestMent;
		}
        
        if (ui == null)
        {
			ui = UIQuestMent.Create< UIQuestMent >( GetDefaultName( ) , 351160 , false );

			if( ui != null ) 
			{
                ui.Setup(questDialogue);
            }
        }
        else
        {
            ui.Setup(questDialogue);
        }

        return ui;
    }

    /// <summary>
    /// The back key starts disabled; ShowBackButton turns it on for every non-tutorial dialogue.
    /// </summary>
    protected override void SetActivatedInputBack( )
	{
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// Back input only exits while the exit button is visible, which ShowBackButton rules out for
	/// tutorial dialogues.
	/// </summary>
	public override void OnInputBack( )
	{
		if( _uiBtnExit.gameObject.activeInHierarchy )
		{
			OnClickExit( );
		}
	}

    #endregion

    #region UIContainerBase Camera Error Fix

    /// <summary>
    /// Opening during _Awake runs OpenProccess and stamps _currentOpenedTime when the container is
    /// first created.
    /// </summary>
    protected override void _Awake( )
	{
		Open( );
	}

	protected override void OpenProccess( )
	{
		_currentOpenedTime = Time.realtimeSinceStartup;
    }

    #endregion

    #region UIPopupBase overriding

    /// <summary>
    /// Finds each control by child name under its anchor container and pins each container to its
    /// screen anchor; button handlers for Complete, Confirm and Exit are registered once here,
    /// while the text background handler is set in InitButton.
    /// </summary>
    protected override void SetChild()
    {
        _upperLeftContainer = transform.FindChild("_upperLeftContainer");

        _middleCenterContainer = transform.FindChild( "_middleCenterContainer" );
        _uiInputBlock = UIContainerRoot.FindChildComponent< UIButton >( _middleCenterContainer , "_uiInputBlock" );

        _upperRightContainer = transform.FindChild("_upperRightContainer");

        _lowerCenterContainer = transform.FindChild("_lowerCenterContainer");

        _mentContainer = _lowerCenterContainer.FindChild("_mentContainer");
        SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);

        _uiBtnMentBackground = UIContainerRoot.FindChildComponent< UIButton >(_lowerCenterContainer, "_uiBtnMentBackground");
        _imgHeroQuestBackGroundLeft = UIContainerRoot.FindChildComponent<PackedSprite>(_lowerCenterContainer, "_imgHeroQuestBackGroundLeft");
        _imgHeroQuestBackGroundRight = UIContainerRoot.FindChildComponent<PackedSprite>(_lowerCenterContainer, "_imgHeroQuestBackGroundRight");
        _imgSubQuestBackGroundLeft = UIContainerRoot.FindChildComponent<PackedSprite>(_lowerCenterContainer, "_imgSubQuestBackGroundLeft");
        _imgSubQuestBackGroundRight = UIContainerRoot.FindChildComponent<PackedSprite>(_lowerCenterContainer, "_imgSubQuestBackGroundRight");

        _uiImgNext = UIContainerRoot.FindChildComponent< PackedSprite >( _mentContainer , "_uiImgNext" );
		_uitxtNext = UIContainerRoot.FindChildComponent< SpriteText >( _mentContainer, "_uitxtNext" );
        _uitxtNext.Text = LocalizationUtil.GetMent( 920203301 );

		_uiImgNpc = UIContainerRoot.FindChildComponent<SimpleSprite>(_lowerCenterContainer, "_uiImgNpc");
		_uitxtNpcName = UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_uitxtNpcName");
		
		_uitxtMent = UIContainerRoot.FindChildComponent<SpriteText>( _mentContainer , "_uitxtMent" );
		// The prefab's size is kept as the reset value for ShowMent.
		_defaultFontSize = _uitxtMent.characterSize;

		_uiBtnComplete = UIContainerRoot.AddInputDelegate<UIButton>(_mentContainer, "_uiBtnComplete", ClickCompleteButton);
        _uiBtnComplete.Text = LocalizationUtil.GetMent( 920203102 );

		_uiBtnConfirm = UIContainerRoot.AddInputDelegate<UIButton>(_mentContainer, "_uiBtnConfirm", ClickConfirmButton);
        _uiBtnConfirm.Text = LocalizationUtil.GetMent( 920203201 );

        _lowerLeftContainer = transform.FindChild("_lowerLeftContainer");
        SetAnchorPosition(_upperLeftContainer, UIConstants.Anchor.Upper_Left);
        
        _uiBtnExit = UIContainerRoot.AddInputDelegate<UIButton>(_upperLeftContainer, "_uiBtnExit", ClickExit);

        SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);

        SetAnchorPosition(_lowerLeftContainer, UIConstants.Anchor.Lower_Left);
        
        SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);
    }

    #endregion

    #region SetUI

    /// <summary>
    /// Order matters: backgrounds and buttons are reset before ShowMent, because ShowMent may call
    /// NoMoreMentProcess, which hides the arrow, removes the tap handler or opens the reward box.
    /// </summary>
    public void Setup(QuestDialogue questDialogue)
    {
        _questDialogue = questDialogue;
        

		RenewalQuest renewalQuestData = null;
		Quest QuestData = null;

		// Stays Tutorial when the manager type is neither Quest nor QuestEx. In that
		// case the hero background is shown and the exit button is hidden.
		QuestSortType currentQuestType = QuestSortType.Tutorial;
        // If the quest lookup returns null, Setup returns before touching any control, so the UI
        // keeps whatever the previous dialogue left on screen.
        if (questDialogue._managerType == QuestBase.ManagerType.Quest)
        {
            QuestData = SingletonGameObjectBase<QuestManager>.Instance.GetTutorial(questDialogue._QuestSeq);

            if (QuestData == null)
            {
                return;
            }

            // The stream type is cast through int, so this relies on the two enums sharing numeric
            // values.
            int streamType = (int)QuestData._QuestStreamType;
            currentQuestType = (QuestSortType)streamType;
        }
        else if (questDialogue._managerType == QuestBase.ManagerType.QuestEx)
        {
            renewalQuestData = SingletonGameObjectBase<QuestManager>.Instance.GetRenewalQuest(questDialogue._QuestSeq);

            if (renewalQuestData == null)
            {
                return;
            }


            currentQuestType = renewalQuestData._SortType;
        }

        InitQuestStreamType(currentQuestType);
        InitButton( );
        ShowBackButton(currentQuestType);

        SetNpc(_questDialogue._NpcCode);
        ShowMent(_questDialogue._MentCode);

        SetInputBlock(_questDialogue._BackgroundType);

        if (_questDialogue._isEmphasisMent)
        {
            StartEmphasisMent();
        }

    }

    /// <summary>
    /// ClickMentButton is registered again for each dialogue because NoMoreMentProcess and
    /// HideNextImgae remove it for Give and Reward dialogues.
    /// </summary>
    private void InitButton( )
	{
        _uiBtnMentBackground.SetInputDelegate( ClickMentButton );

        _uiBtnComplete.gameObject.SetActive(false);
        _uiBtnConfirm.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tutorial and Hero share the hero backgrounds; any other sort type leaves the four
    /// backgrounds as they were.
    /// </summary>
    private void InitQuestStreamType(QuestSortType streamType)
    {
        switch (streamType)
        {
            case QuestSortType.Tutorial:
            case QuestSortType.Hero:
                _imgHeroQuestBackGroundLeft.gameObject.SetActive(true);
                _imgHeroQuestBackGroundRight.gameObject.SetActive(true);
                _imgSubQuestBackGroundLeft.gameObject.SetActive(false);
                _imgSubQuestBackGroundRight.gameObject.SetActive(false);
                break;

            case QuestSortType.Sub:
                _imgHeroQuestBackGroundLeft.gameObject.SetActive(false);
                _imgHeroQuestBackGroundRight.gameObject.SetActive(false);
                _imgSubQuestBackGroundLeft.gameObject.SetActive(true);
                _imgSubQuestBackGroundRight.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only the Tutorial type hides the exit button; every other type shows it and enables back
    /// input, and nothing here switches back input off again.
    /// </summary>
    private void ShowBackButton(QuestSortType streamType)
    {
        switch (streamType)
        {
            case QuestSortType.Tutorial:     
                _uiBtnExit.gameObject.SetActive(false);
                break;
            default:
                _uiBtnExit.gameObject.SetActive(true);
                _IsActivatedInputBack = true;
                break;
        }
    }

    /// <summary>
    /// GetNpcIconInfo fills the three indices through ref, and ChangeSimpleSprite applies them to
    /// the portrait.
    /// </summary>
    private void SetNpc(int npcCode)
    {
        if (npcCode > 0)
        {
            _uitxtNpcName.Text = LocalizationUtil.FindName(npcCode);

            int idleIndex = 0;
            int atlasIndex = 0;
            int imgIndex = 0;
            UIConstants.UIConst.GetNpcIconInfo(npcCode, ref atlasIndex, ref imgIndex, ref idleIndex);
            ChangeSimpleSprite(_uiImgNpc, idleIndex, atlasIndex, imgIndex);
        }
        else
        {
            // A code of zero or less shows a placeholder name and clears the portrait texture.
            _uitxtNpcName.Text = "?????";
            _uiImgNpc.SetTexture(null);
        }

        SetNpcImagePosition(_questDialogue._NpcPosition);
    }

    /// <summary>
    /// Left puts the portrait at x -410 with normal scale and the text at 0; Right mirrors it to x
    /// 410 with scale x -1 so it faces inward, and moves the text block 350 to the left. Other
    /// values leave the layout unchanged.
    /// </summary>
    public void SetNpcImagePosition(QuestDialogue.NpcPosition position)
    {
        switch (position)
        {
            case QuestDialogue.NpcPosition.Left:
                _uiImgNpc.transform.localPosition = new Vector3(-410.0f, 0.0f, -20.0f);
                _uiImgNpc.transform.localScale = Vector3.one;
                _mentContainer.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                break;

            case QuestDialogue.NpcPosition.Right:
                _uiImgNpc.transform.localPosition = new Vector3(410.0f, 0.0f, -20.0f);
                _uiImgNpc.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                _mentContainer.localPosition = new Vector3(-350.0f, 0.0f, 0.0f);
                break;
        }
    }
    
    /// <summary>
    /// GrayBlock shows the blocker; AlphaBlock keeps it active but with its renderer off, so it is
    /// present but not drawn.
    /// </summary>
    public void SetInputBlock(QuestDialogue.BackgroundType inputBlockType)
    {
        switch (inputBlockType)
        {
            case QuestDialogue.BackgroundType.None:
                _uiInputBlock.gameObject.SetActive(false);
                break;
            case QuestDialogue.BackgroundType.GrayBlock:
                _uiInputBlock.gameObject.SetActive(true);
                _uiInputBlock.renderer.enabled = true;
                break;
            case QuestDialogue.BackgroundType.AlphaBlock:
                _uiInputBlock.gameObject.SetActive(true);
                _uiInputBlock.renderer.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Resets paging before anything else, so an empty localized string leaves no pages and returns
    /// with the text unchanged.
    /// </summary>
    void ShowMent(int mentCode)
    {
        _mentIdx = 0;
        _mentList.Clear();

		if( _uitxtMent.characterSize != _defaultFontSize )
		{
			_uitxtMent.SetCharacterSize( _defaultFontSize );
		}

		string ment = LocalizationUtil.GetMent( mentCode );

		if( string.IsNullOrEmpty( ment ) ) return;

		// The localized text is passed through StringReplace with the hero's name as the only
		// replacement value.
		Constants.StringReplace stringReplace = new Constants.StringReplace( ment, new string[] { SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._Name } );
		ment = stringReplace._NewText;

        // Empty lines end a page, and the trailing newline is trimmed from each closed page. For
        // "A\nB\n\nC" the parts are "A","B","","C", giving pages "A\nB" and "C\n". The last page
        // keeps its newline, and consecutive blank lines make no empty page.
        string[] splitedMents = ment.Split('\n');
        string joinedMent = string.Empty;

        for (int n = 0; n < splitedMents.Length; n++)
        {
            if (splitedMents[n] == string.Empty)
            {
                if (joinedMent.Length > 0)
                {
                    joinedMent = joinedMent.Remove(joinedMent.Length - 1);
                    _mentList.Add(joinedMent);
                    joinedMent = string.Empty;
                }
            }
            else
            {
                joinedMent += splitedMents[n] + '\n';
            }
        }

        if (joinedMent != string.Empty )
        {
            _mentList.Add(joinedMent);
        }

        // With several pages the next arrow is shown; with one page the dialogue is already on its
        // last page, so the end-of-dialogue handling runs at once.
        if (_mentList.Count > 1)
        {
            ShowNextImgae();
        }
        else
        {
            NoMoreMentProcess();
        }

		// FontReplace is given the page and a color tag; when it reports a positive font size,
		// that size overrides the default for this page.
		Constants.FontReplace fontReplace = new Constants.FontReplace( _mentList[ _mentIdx ] , "[#6c1d0f]" );

		if( fontReplace._fontSize > 0 )
		{
			_uitxtMent.SetCharacterSize( fontReplace._fontSize );			
		}

		_uitxtMent.Text = fontReplace._NewText;
        
    }

    #endregion
	
	#region Mement
	
	/// <summary>
	/// Shows the arrow and label and starts an endless yoyo tween, 0.5 s each way, moving the arrow
	/// 5 units left and to y 75.
	/// </summary>
	private void ShowNextImgae()
	{
		_uitxtNext.gameObject.SetActive( true );
		_uiImgNext.Hide( false );
		
		if( _imgNextTweener == null )
		{
            _imgNextTweener = HOTween.To(_uiImgNext.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(_uiImgNext.transform.localPosition.x - 5.0f, 75.0f, -30.0f)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutCubic));

            _hotweenList.Add(_imgNextTweener);
        }
    }

    private void HidNextImgae()
    {
        _uitxtNext.gameObject.SetActive(false);
        _uiImgNext.Hide(true);
        HOTween.Kill(_uiImgNext.transform);

        _imgNextTweener = null;
    }

    /// <summary>
    /// Example with two pages: the first tap moves to index 1, shows it and, since 1+1 equals the
    /// count, runs NoMoreMentProcess; the next tap fails the bound check and finishes the dialogue.
    /// </summary>
    private void nextMent()
    {
        if (_mentIdx + 1 < _mentList.Count)
        {            
            _mentIdx++;
					Constants.FontReplace fontReplace = new Constants.FontReplace( _mentList[ _mentIdx ] , "[#6c1d0f]" );

					if( fontReplace._fontSize > 0 )
					{
						_uitxtMent.SetCharacterSize( fontReplace._fontSize );			
					}

					_uitxtMent.Text = fontReplace._NewText;

            if (_mentIdx+1 == _mentList.Count)
            {
                NoMoreMentProcess();
            }
        }
        else
        {
            MentCompleteProcess();
        }        
    }

    /// <summary>
    /// Normal dialogues keep the arrow and the tap handler, so the next tap finishes. Give and
    /// Reward remove the tap handler and open the reward box, so the dialogue can only be finished
    /// through the Confirm or Complete button or Exit.
    /// </summary>
    private void NoMoreMentProcess()
    {          
        switch (_questDialogue._questDialogueType)
        {
            case QuestDialogueType.Normal:
                ShowNextImgae();
                _uiBtnMentBackground.SetInputDelegate(ClickMentButton);
                break;

            case QuestDialogueType.Give:
                HideNextImgae( );
                _uiBtnMentBackground.RemoveInputDelegate(ClickMentButton);
                ShowReward(_uiBtnConfirm);
                break;

            case QuestDialogueType.Reward:
                HideNextImgae( );
                _uiBtnMentBackground.RemoveInputDelegate(ClickMentButton);
                ShowReward(_uiBtnComplete);
                break;
        }
    }

    /// <summary>
    /// Kills any running tween on the button, then scales it from 0.7 x 0.9 back to one over 0.2 s
    /// with an elastic ease.
    /// </summary>
    private void ShowActionButton(UIButton button)
    {
        button.gameObject.SetActive(true);
        HOTween.Kill(button.transform);
        button.transform.localScale = new Vector3(0.7f, 0.9f, 1.0f);
        Tweener action = HOTween.To(button.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutElastic));
        _hotweenList.Add(action);
    }

    /// <summary>
    /// The reward box is closed first, then the controller clears this dialogue before it is asked
    /// for the next one.
    /// </summary>
    private void MentCompleteProcess()
    {
        CloseRewardBoxUI();
        
        SingletonBase<QuestDialogueController>.Instance.ClearCurrentDialogue();
        SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
    }

    #endregion

    #region Button Method

    /// <summary>
    /// The click sound plays on every tap, but the page advances only after the minimum open time
    /// has passed.
    /// </summary>
    private void ClickMentButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {

            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			if( Time.realtimeSinceStartup - _currentOpenedTime > _minOpenedTime )
			{
				nextMent();
			}
        }
    }

    private void ClickCompleteButton(ref POINTER_INFO ptr)
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            SingletonGameObjectBase< UIControlManager >.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
			UIContainerRoot.PlayUISound( UIConstants.UISound.effect_questcomplete );

			// Non-QuestEx quests are rewarded directly. A QuestEx quest sends RewardQuestEvent
			// only when the controller has no further dialogue queued.
			if( _questDialogue._managerType != QuestBase.ManagerType.QuestEx )
			{
                SingletonGameObjectBase<QuestManager>.Instance.RewardTutorial(_questDialogue._QuestSeq);
			}
            else if( _questDialogue._managerType == QuestBase.ManagerType.QuestEx 
                && !SingletonBase< QuestDialogueController >.Instance.IsExistNextDialogue( ) )
			{
                RewardQuestEvent rewardQuestEvent = new RewardQuestEvent(_questDialogue._QuestSeq);
                SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, rewardQuestEvent);
			}
            
            MentCompleteProcess( );
        }
    }
    private void ClickConfirmButton(ref POINTER_INFO ptr)
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            SingletonGameObjectBase< UIControlManager >.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
			UIContainerRoot.PlayUISound( UIConstants.UISound.effect_accept );

			// Confirm routes to ConfirmTutorial for non-QuestEx quests and to SetConfirm for
			// QuestEx ones.
			if( _questDialogue._managerType != QuestBase.ManagerType.QuestEx )
			{
                SingletonGameObjectBase<QuestManager>.Instance.ConfirmTutorial(_questDialogue._QuestSeq);
			}
            else if( _questDialogue._managerType == QuestBase.ManagerType.QuestEx )
			{
                SingletonGameObjectBase<QuestManager>.Instance.SetConfirm(_questDialogue._QuestSeq);
			}
			MentCompleteProcess( );
        }
    }	

	private void ClickExit( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase< UIControlManager >.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickExit( );
		}
	}

	/// <summary>
	/// Shared by the exit button and the back key; removes this quest's dialogue from the
	/// controller before completing, so TryShowNextDialogue moves on from it.
	/// </summary>
	private void OnClickExit( )
	{
		UIContainerRoot.PlayClickAction( _uiBtnExit.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
        SingletonBase< QuestDialogueController >.Instance.RemoveQuestDialogue( _questDialogue._QuestSeq );

        MentCompleteProcess( );
	}

    /// <summary>
    /// Resets the arrow to its base position at (455, 73, -30), but leaves _imgNextTweener as it
    /// is, so a later ShowNextImgae will not create another tween.
    /// </summary>
    void HideNextImgae()
    {
        _uiImgNext.transform.localPosition = new Vector3( 455.0f , 73.0f , -30.0f );

        _uiBtnMentBackground.RemoveInputDelegate(ClickMentButton);
        _uiImgNext.Hide(true);
        _uitxtNext.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// The action button stays hidden until UIQuestRewardBox calls back, then pops in through
    /// ShowActionButton.
    /// </summary>
    private void ShowReward(UIButton button)
    {
        UIQuestRewardBox.Create(_questDialogue._QuestSeq, _questDialogue._NpcPosition, () => 
            {
                ShowActionButton(button);
            } );
    }

    /// <summary>
    /// Destroys this container, then returns village mode from BuildingEntrance to Active; other
    /// modes are left alone.
    /// </summary>
    protected override void CloseProccess()
    {
		SingletonGameObjectBase< UIControlManager >.Instance.DestroyUIContainer( _name , null );        

        Constants.VillageModeState currentVillageMode = SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode;

        switch (currentVillageMode)
        {
            case Constants.VillageModeState.BuildingEntrance:
                SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
                break;
        }
    }

    /// <summary>
    /// Only Give and Reward dialogues open a reward box, so only they close it.
    /// </summary>
    protected void CloseRewardBoxUI()
    {
        switch (_questDialogue._questDialogueType)
        {
            case QuestDialogueType.Give:
            case QuestDialogueType.Reward:
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuestRewardBox.GetDefaultName());
                break;
        }
    }

    public void SetVisibleMentContainer(bool isVisible)
    {
        _mentContainer.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// Shakes the whole UI's local position for 1 s with a relative strength of 10 on each axis.
    /// </summary>
    public void StartEmphasisMent()
    {
        HOTween.Shake(transform, 1.0f, new TweenParms().Prop("localPosition", new PlugVector3(new Vector3(10.0f, 10.0f, 10.0f), true)).TimeScale(1.0f), 0.1f, 0.12f);
    }
}
