/*
 * Shows the details of one quest in a panel owned by a UIQuest: its title, a description with the
 * hero's name filled in, up to two completion conditions, up to three reward slots, and one action
 * button chosen by quest state. Init must run first; it stores the parent and binds every child
 * widget once. Each Setup call reads the quest from QuestManager, refills all widgets and slides
 * the panel in with a tween. The button handlers send the quest sequence stored by the last Setup
 * back to QuestManager as an event or a quick-move request.
 */
using Holoville.HOTween;

public class UIQuestInfo : UIContainerRoot
    {
	#region Fields
		//Container
		UIQuest					_parentUI;

        //Tran
        UnityEngine.Transform[] _imgRewardItemIcon = new UnityEngine.Transform[3];

        //UI
        UIButton                _btnQuestComplete;		//컨펌
		UIButton				_btnQuestConfirm;		//받기
		UIButton				_btnQuestQuickMove;		//바로가기

        /// <summary>
        /// One UIItem per reward slot, created in SetChild under the matching _imgRewardItemIcon
        /// transform.
        /// </summary>
        UIItem[]                _uiItem;
		
		//PackedSprite
		PackedSprite			_imgQuestTitleBox;			
		PackedSprite			_imgHeroMark;			
		SpriteText				_txtHero;
		BTButton				_btnHeroFrame;          //보상 주는 타원 영역
		BTButton				_btnBackgroundHero;		//대화상대 표시 타원 영역		
		SpriteText				_txtQuestName;			//퀘스트 이름	
		SpriteText				_txtQuestScript;		//퀘스트 스크립트	
		SpriteText				_txtReward;				//보상		
		/// <summary>
		/// Fixed at two; this length sets how many completion conditions SetConditionInfo reads
		/// from the quest.
		/// </summary>
		SpriteText[]			_txtQuestCondition = new SpriteText[2];		//퀘스트 완료조건			
        PackedSprite[]          _imgCompleteMark = new PackedSprite[2];     //퀘스트 완료조건 체크표시
        /// <summary>
        /// Remains 0 until a Setup call finds its quest, so the click handlers send sequence 0 if
        /// tapped before that.
        /// </summary>
        int                     _questSeq;  //현재 퀘스트 시퀀스
	#endregion
	
	#region Properties
		
	#endregion
		
	#region Methods
        public static string GetDefaultName()
        {
            return "UIQuestInfo";
        }

		/// <summary>
		/// Must be called before Setup, because Setup and the tween use the child references that
		/// SetChild stores.
		/// </summary>
		public void Init(UIQuest uiQuest)
		{
			_parentUI = uiQuest;

			SetChild ();
		}

		/// <summary>
		/// Lookups run in order, because several children are searched under a parent found on an
		/// earlier line, such as _txtQuestName under _imgQuestTitleBox. It also sets the fixed
		/// localized labels once.
		/// </summary>
		protected void SetChild()
		{
			_imgQuestTitleBox		= FindChildComponent<PackedSprite>(transform, "_imgQuestTitleBox");
			_txtQuestName			= FindChildComponent<SpriteText>(_imgQuestTitleBox.transform, "_txtQuestName");			
			_imgHeroMark			= FindChildComponent<PackedSprite>(_imgQuestTitleBox.transform, "_imgHeroMark");			
			_txtHero				= FindChildComponent<SpriteText>(_imgHeroMark.transform, "_txtHero");
			_txtHero.Text			= LocalizationUtil.GetMent( 920203401 );
			_btnHeroFrame			= FindChildComponent<BTButton>(transform, "_btnHeroFrame");
            _btnBackgroundHero      = FindChildComponent<BTButton>(transform, "_btnBackgroundHero");
			
			_btnQuestComplete			= AddInputDelegate<UIButton>(transform, "_btnQuestComplete", ClickQuestComplete);
			_btnQuestConfirm			= AddInputDelegate<UIButton>(transform, "_btnQuestConfirm", ClickQuestConfirm);
			_btnQuestQuickMove			= AddInputDelegate<UIButton>(transform, "_btnQuestQuickMove", ClickQuestQuickMove);
			
            UnityEngine.Transform rewardboxRoot = transform.FindChild("_imgRewardBox");

            _uiItem = new UIItem[_imgRewardItemIcon.Length];
            for(int i=0; i<_imgRewardItemIcon.Length; i++)
            {
                // Slot names are 1-based, so i = 0..2 finds _imgRewardItemIcon_1 to
                // _imgRewardItemIcon_3.
                _imgRewardItemIcon[i] = FindChildComponent<UnityEngine.Transform>(rewardboxRoot, "_imgRewardItemIcon_" + (i+1));
                _uiItem[i] = UIItem.Create(_imgRewardItemIcon[i].transform, UnityEngine.Vector2.zero, 1f);
            }
			_txtReward				= FindChildComponent<SpriteText>(rewardboxRoot, "_txtReward");
            for(int i=0; i<_txtQuestCondition.Length; i++)
			{
                _txtQuestCondition[i] = FindChildComponent<SpriteText>(transform, "_txtQuestCondition_" + (i+1));
                // Each condition's check mark is two levels below its text: text, then _imgSimbol,
                // then _imgCompleteMark.
                UnityEngine.Transform symbolTran = _txtQuestCondition[i].transform.FindChild("_imgSimbol");
                _imgCompleteMark[i] = FindChildComponent<PackedSprite>(symbolTran.transform, "_imgCompleteMark");
			}
			_txtQuestScript			= FindChildComponent<SpriteText>(transform, "_txtQuestScript");
			
			_txtReward.Text			= LocalizationUtil.GetMent( 920203002 );
			_btnQuestComplete.Text  = LocalizationUtil.GetMent( 920203203 );
			_btnQuestConfirm.Text   = LocalizationUtil.GetMent( 920203201 );
			_btnQuestQuickMove.Text = LocalizationUtil.GetMent( 920203202 );
		}

        /// <summary>
        /// If QuestManager has no quest for this sequence, it returns before anything changes, so
        /// the panel keeps its previous contents, visibility and _questSeq.
        /// </summary>
        public void Setup(int questSeq)
        {
            RenewalQuest quest = SingletonGameObjectBase<QuestManager>.Instance.GetRenewalQuest(questSeq);
            if (quest == null) return;

            _questSeq = questSeq;

            IsVisible = true;
            Constants.FontReplace fontReplace = new Constants.FontReplace(quest._Name, "[#ffdb2b]");
            _txtQuestName.Text  = fontReplace._NewText;

            InitQuestStreamType(quest);

            // The hero's name is the only replacement value passed into the quest description.
            string[] replaceStr = new string[1] { SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name };           
		    Constants.StringReplace stringReplace = new Constants.StringReplace(quest._Discription, replaceStr);
		    _txtQuestScript.Text		= stringReplace._NewText;

            SetQuestStateButton(quest._CurrentQuestState);
            SetConditionInfo(quest._CompleteConditionList);
            SetReward(quest);
            
            // Runs last, so the panel slides in only after every widget has been filled.
            Tween();
        }

        /// <summary>
        /// Tutorial and Hero quests show the hero mark and hero background; Sub quests hide both.
        /// Any other sort type leaves these widgets as the previous quest set them.
        /// </summary>
        private void InitQuestStreamType( RenewalQuest quest )
        {
            switch(quest._SortType)
            {
                case QuestSortType.Tutorial:
                case QuestSortType.Hero:
                    _imgQuestTitleBox.PlayAnim(0);
                    _imgHeroMark.gameObject.SetActive(true);
                    _btnBackgroundHero.gameObject.SetActive(true);
                    break;

                case QuestSortType.Sub:
                    _imgQuestTitleBox.PlayAnim(0);
                    _imgHeroMark.gameObject.SetActive(false);
                    _btnBackgroundHero.gameObject.SetActive(false);
                    break;
            }
        }

        private void Tween()
        {
            // Killing tweens already on this transform stops a repeated Setup from stacking moves
            // on top of an unfinished one.
            HOTween.Kill(transform);
            // Places the panel at HalfScreenWidth in world x before animating, so every open
            // starts from the same point.
            transform.position = new UnityEngine.Vector3(HalfScreenWidth, transform.position.y, transform.position.z);
            // Moves to a fixed local position over 0.2 seconds with an ease-out-back curve, which
            // overshoots slightly before settling.
            Holoville.HOTween.Tweener tween = HOTween.To(transform, 0.2f, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(315f, -42f, -10f)).Ease(EaseType.EaseOutBack));
            _hotweenList.Add(tween);
        }

        /// <summary>
        /// Reads conditionFlag[0] and conditionFlag[1], so the array must have at least two
        /// entries. A condition with an empty guide text hides its row.
        /// </summary>
        private void SetConditionInfo(CompleteCondition[] conditionFlag)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for(int i=0; i<_txtQuestCondition.Length; i++)
            {
                if (!string.IsNullOrEmpty(conditionFlag[i]._GuideMent))
                {
                    _txtQuestCondition[i].gameObject.SetActive(true);
                    // With a positive target and _IsShowCount set, the row gets a counter.
                    // Example: guide "Collect", progress 3, target 5 gives "Collect 3/5". Without
                    // _IsShowCount only the guide text shows.
                    if (conditionFlag[i]._CompleteValue > 0)
                    {
                        
                        sb.Append(conditionFlag[i]._GuideMent);
                        if(conditionFlag[i]._IsShowCount)
                        {
                            sb.Append(" ");
                            sb.Append(conditionFlag[i]._CurrentProgress);
                            sb.Append("/");
                            sb.Append(conditionFlag[i]._CompleteValue);
                        }
                        _txtQuestCondition[i].Text = sb.ToString();
                        // Clears the shared builder so the next row does not start with this row's
                        // text.
                        sb.Length = 0;
                    }
                    else
                    {
                        _txtQuestCondition[i].Text = conditionFlag[i]._GuideMent;
                    }

                    // A row counts as met only when progress has reached the target and
                    // _IsCompleteCondition is true. Met rows get one text color and a visible
                    // check mark; unmet rows get another color and a hidden mark.
                    if (conditionFlag[i]._CompleteValue <= conditionFlag[i]._CurrentProgress && conditionFlag[i]._IsCompleteCondition)
                    {
						_txtQuestCondition[i].SetColor(new UnityEngine.Color(0.29411766f, 1f, 0.29411766f));
                        _imgCompleteMark[i].gameObject.SetActive(true);
                    }
                    else
                    {
						_txtQuestCondition[i].SetColor(new UnityEngine.Color(1f, 0.96862745f, 0.6f));
                        _imgCompleteMark[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    _txtQuestCondition[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hides all slots, then fills them from the left in the order gold, XP, item, using only
        /// the rewards that are present. Example: no gold, 100 XP and an item puts XP in slot 0 and
        /// the item in slot 1, and slot 2 stays hidden.
        /// </summary>
        private void SetReward( RenewalQuest quest )
        {
            for (int i = 0; i < _imgRewardItemIcon.Length; i++ )
            {
                _imgRewardItemIcon[i].gameObject.SetActive(false);
            }

            CompleteRewardData info = quest.GetRewardItemInfo();
     
            // A missing reward record counts as zero gold and zero XP, so only slots hidden above
            // are affected.
            int xp = info != null ? info._Xp : 0;
            int gold = info != null ? info._Gold : 0;
            int itemCode = 0;
            int cnt = 0;
            if (gold > 0)
            {
                // Gold and XP have no item of their own, so each is shown through a fixed item
                // code with the amount passed as the count.
                itemCode = 150021;
                _imgRewardItemIcon[cnt].gameObject.SetActive(true);
                _uiItem[cnt].SetData(itemCode, gold, 0, null);
                ++cnt;
            }
            if (xp > 0)
            {
                itemCode = 150020;
                _imgRewardItemIcon[cnt].gameObject.SetActive(true);
                _uiItem[cnt].SetData(itemCode, xp, 0, null);
                ++cnt;
            }
            // At most three rewards can be placed, so cnt is never past 2 here.
            if (info != null && info._ItemCode > 0)
            {
                _imgRewardItemIcon[cnt].gameObject.SetActive(true);
                _uiItem[cnt].SetData(info._ItemCode, info._ItemCount);
            }
        }

        /// <summary>
        /// None and Progress both show only the quick-move button, Give shows only the confirm
        /// button, and Complete shows only the complete button. Any other state leaves the buttons
        /// as they were.
        /// </summary>
        private void SetQuestStateButton(QuestState questState)
        {
            switch(questState)
            {
                case QuestState.None:
                    _btnQuestComplete.gameObject.SetActive(false);
                    _btnQuestConfirm.gameObject.SetActive(false);
                    _btnQuestQuickMove.gameObject.SetActive(true);
                    break;

                case QuestState.Give:
                    _btnQuestComplete.gameObject.SetActive(false);
                    _btnQuestConfirm.gameObject.SetActive(true);
                    _btnQuestQuickMove.gameObject.SetActive(false);
                    break;

                case QuestState.Complete:
                    _btnQuestComplete.gameObject.SetActive(true);
                    _btnQuestConfirm.gameObject.SetActive(false);
                    _btnQuestQuickMove.gameObject.SetActive(false);
                    break;

                case QuestState.Progress:
                    _btnQuestComplete.gameObject.SetActive(false);
                    _btnQuestConfirm.gameObject.SetActive(false);
                    _btnQuestQuickMove.gameObject.SetActive(true);
                    break;
            }
        }

		/// <summary>
		/// Acts only on a tap. It clears other input targets, plays the click animation and sound,
		/// then sends a CompleteQuestEvent for the current quest.
		/// </summary>
		void ClickQuestComplete(ref POINTER_INFO ptr)
		{
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
                CompleteQuestEvent message = new CompleteQuestEvent(_questSeq);
                SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, message);
            }
		}

		//퀘스트 받기
		void ClickQuestConfirm(ref POINTER_INFO ptr)
		{		
            // Same tap handling as the complete button, but it sends a GiveQuestEvent instead.
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
                GiveQuestEvent message = new GiveQuestEvent(_questSeq);
                SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, message);
			}
		}

        /// <summary>
        /// Sends no event; after the same tap feedback it asks QuestManager to run QuickMove for
        /// the current quest.
        /// </summary>
        void ClickQuestQuickMove(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
                UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
                SingletonGameObjectBase<QuestManager>.Instance.QuickMove(_questSeq);
            }
        }
    #endregion
}
