/*
 * Shows a round banner that slides in, either pops the round number once or, after a jump, counts
 * it up step by step, then slides out and destroys itself. Create builds the container and calls
 * Setup. Setup reads the jump state from ModeInfinityManager, lays out the optional from/to skip
 * row, picks the starting number and hands off to PlayAnimation. PlayAnimation queues everything
 * on one HOTween Sequence, whose tween callbacks raise _fromRound and redraw the digits through
 * SetRound while it plays. SetChild must have filled the child fields before Setup runs.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 모드 라운드 컨테이너.
/// </summary>
public class UIModeRound : UIContainerBase
{
	/// <summary>
	/// Used as the slide-in and slide-out duration. Half of it (0.175 s) separates count-up steps,
	/// and the whole of it is the hold time when there is no count-up.
	/// </summary>
	protected float _animationTime = 0.35f;			//   애니메이션 시간.

	protected Transform _middleCenterContainer;		//   가운데 컨테이너.
	protected Transform _imgContainer;				//   이미지 컨테이너.
	protected PackedSprite _imgRoundTxt;			//   라운드 텍스트.
	protected PackedSprite _imgSkip;				//   스킵 이미지.
	protected PackedSprite _imgFromRoundTxt;		//   from 라운드 텍스트.
	protected PackedSprite _imgToRoundTxt;			//   to 라운드 텍스트.
	protected PackedSprite _imgArrow;				//   화살표 이미지.
	protected PackedSprite _imgFromRound1;			//   자리수 라운드 표시. from.
	protected PackedSprite _imgFromRound2;			//   일자리 라운드 표시. from.
	protected PackedSprite _imgToRound1;			//   자리수 라운드 표시. to.
	protected PackedSprite _imgToRound2;			//   일자리 라운드 표시. to.
	protected PackedSprite _imgRoundFirst;			//   자리수 라운드 표시.
	protected PackedSprite _imgRoundSecond;			//   일자리 라운드 표시.
	/// <summary>
	/// Set only in Setup when the manager reports a jump; it decides whether PlayAnimation counts
	/// up.
	/// </summary>
	protected bool _isJump;							//   월드 점프 했는가.
	public int _toRound;							//   시작할 라운드.
	/// <summary>
	/// In a jump this starts at _JumpFromRound + 1. PlayAnimation's tween callbacks then add one
	/// per step while the sequence plays, so afterwards it no longer holds the start value.
	/// </summary>
	public int _fromRound;							//   판정할 라운드.

	Constants.ModeUIType _type;						//   타입.

	/// <summary>
	/// When true, PlayAnimation skips the count-up even after a jump.
	/// </summary>
	bool _isFirstRound;								//   첫 라운드인가.

	/// <summary>
	/// UIContainer 기본 이름 반환.
	/// </summary>
	/// <returns>The default name.</returns>
	public static string GetDefaultName()
	{
		return "UIModeRound";
	}

	/// <summary>
	/// UIModeRound 생성 함수.
	/// </summary>
	public static UIModeRound Create(int round, Constants.ModeUIType type)
	{
		var container = Create<UIModeRound>(GetDefaultName(), 351140, false);
		container.Setup(round, type);
		return container;
	}

	// protected --------------------------------------

	/// <summary>
	/// 컨테이너 백키 활성화 여부 설정.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		// This banner keeps back input off; it is removed by the destroy callback at the end of
		// PlayAnimation.
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// 자식을 연결할 때 호출.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		// Transform.FindChild returns null for a missing name, so a missing _middleCenterContainer
		// makes the next line throw. The skip-row sprites are looked up under _imgSkip, which must
		// be found first.
		_middleCenterContainer = transform.FindChild("_middleCenterContainer");
		_imgContainer = _middleCenterContainer.FindChild("_imgContainer");
		_imgRoundTxt = FindChildComponent<PackedSprite>(_imgContainer, "_imgRoundTxt");
		_imgSkip = FindChildComponent<PackedSprite>(_imgContainer, "_imgSkip");
		_imgFromRoundTxt = FindChildComponent<PackedSprite>(_imgSkip.transform, "_imgFromRoundTxt");
		_imgToRoundTxt = FindChildComponent<PackedSprite>(_imgSkip.transform, "_imgToRoundTxt");
		_imgArrow = FindChildComponent<PackedSprite>(_imgSkip.transform, "_imgArrow");
		_imgFromRound1 = FindChildComponent<PackedSprite>(_imgSkip.transform, "_imgFromRound1");
		_imgFromRound2 = FindChildComponent<PackedSprite>(_imgSkip.transform, "_imgFromRound2");
		_imgToRound1 = FindChildComponent<PackedSprite>(_imgSkip.transform, "_imgToRound1");
		_imgToRound2 = FindChildComponent<PackedSprite>(_imgSkip.transform, "_imgToRound2");
		_imgRoundFirst = FindChildComponent<PackedSprite>(_imgContainer, "_imgRoundFirst");
		_imgRoundSecond = FindChildComponent<PackedSprite>(_imgContainer, "_imgRoundSecond");
	}

	/// <summary>
	/// 무대 설정.
	/// </summary>
	public void Setup(int round, Constants.ModeUIType type)
	{
		_type = type;
		SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);

		if (SingletonGameObjectBase<ModeInfinityManager>.Instance._IsJump == true)
		{
			_isJump = true;
			_imgSkip.gameObject.SetActive(true);

			// One is added to the manager's value; e.g. a _JumpFromRound of 4 gives a from round
			// of 5.
			_fromRound = SingletonGameObjectBase<ModeInfinityManager>.Instance._JumpFromRound + 1;
			_toRound = SingletonGameObjectBase<ModeInfinityManager>.Instance._JumpToRound;

			// The skip row is drawn only for a positive from round and a to round above 1; every
			// other path hides _imgSkip.
			if (_fromRound > 0 && _toRound > 1)
			{
				// 라운드 숫자와 화살표 배치.
				_imgFromRound1.transform.localPosition = new Vector3(GetPosX(_imgFromRoundTxt, 10.0f), 0.0f, -10.0f);
				// Two-digit rounds split into tens and ones: 12 plays "1" on _imgFromRound1 and
				// "2" on _imgFromRound2. A single digit such as 7 uses only _imgFromRound1 and
				// hides the second sprite, so the arrow follows the first.
				if (_fromRound / 10 > 0)
				{
					_imgFromRound1.PlayAnim((_fromRound / 10).ToString());
					_imgFromRound2.PlayAnim((_fromRound % 10).ToString());
					_imgFromRound2.transform.localPosition = new Vector3(GetPosX(_imgFromRound1, 0.0f), 0.0f, -10.0f);
					_imgArrow.transform.localPosition = new Vector3(GetPosX(_imgFromRound2, 10.0f), 0.0f, -10.0f);
				}
				else
				{
					_imgFromRound1.PlayAnim((_fromRound % 10).ToString());
					_imgFromRound2.gameObject.SetActive(false);
					_imgArrow.transform.localPosition = new Vector3(GetPosX(_imgFromRound1, 10.0f), 0.0f, -10.0f);
				}

				_imgToRoundTxt.transform.localPosition = new Vector3(GetPosX(_imgArrow, 10.0f), 0.0f, -10.0f);

				_imgToRound1.transform.localPosition = new Vector3(GetPosX(_imgToRoundTxt, 10.0f), 0.0f, -10.0f);
				if (_toRound / 10 > 0)
				{
					_imgToRound1.PlayAnim((_toRound / 10).ToString());
					_imgToRound2.transform.localPosition = new Vector3(GetPosX(_imgToRound1, 0.0f), 0.0f, -10.0f);
					_imgToRound2.PlayAnim((_toRound % 10).ToString());
				}
				else
				{
					_imgToRound1.PlayAnim((_toRound % 10).ToString());
					_imgToRound2.gameObject.SetActive(false);
				}
			}
			else
			{
				_imgSkip.gameObject.SetActive(false);
			}
		}
		else
		{
			_imgSkip.gameObject.SetActive(false);
		}

		// 첫 라운드 체크.
		_isFirstRound = _toRound == SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._StartRound ? true : false;

		// On a jump to the start round, the from round is set to the target so nothing counts. On
		// any other jump, the banner starts at _fromRound instead of the passed round.
		if (_isFirstRound == true && _isJump == true)
		{
			_fromRound = _toRound;
		}
		else if (_isJump == true)
		{
			round = _fromRound;
		}

		SetRound(round);
		PlayAnimation();
	}
	
	/// <summary>
	/// 숫자 라운드 표시.
	/// </summary>
	public void SetRound(int round)
	{
		// 23 shows "2" and "3"; 7 hides the tens sprite and shows "7" in the ones sprite.
		if (round / 10 > 0)
		{
			_imgRoundFirst.gameObject.SetActive(true);
			_imgRoundFirst.PlayAnim((round / 10).ToString());
			_imgRoundSecond.PlayAnim((round % 10).ToString());
		}
		else
		{
			_imgRoundFirst.gameObject.SetActive(false);
			_imgRoundSecond.PlayAnim((round % 10).ToString());
		}
	}

	/// <summary>
	/// 해당 타겟을 기준으로 배치해주는 함수.
	/// </summary>
	public float GetPosX(PackedSprite target, float deltaX)
	{
		// Right edge of the target plus a gap: x 40, width 30 and deltaX 10 give 80.
		return target.transform.localPosition.x + target.width + deltaX;
	}

	/// <summary>
	/// 애니메이션 재생
	/// </summary>
	void PlayAnimation()
	{
		Sequence sequence = new Sequence();
		sequence.AppendInterval(0.1f);

		// After a 0.1 s wait, slides the image container to (0, 80, -10) over _animationTime.
		Tweener tween = HOTween.To(_imgContainer, _animationTime,
			new TweenParms()
			.Prop("localPosition", new Vector3(0, 80, -10))
			.Ease(EaseType.EaseOutSine));

		sequence.Append(tween);
		_hotweenList.Add(tween);

		if (_isJump == true && _isFirstRound == false)
		{
			// The loop runs stepCnt + 1 times so both ends show. From 3 to 6 gives stepCnt 3 and
			// four punches showing 3, 4, 5 and 6.
			int stepCnt = _toRound - _fromRound;
			if (stepCnt > 0)
			{
				for (int i = 0; i <= stepCnt; ++i)
				{
					// This branch is picked while the sequence is built, before any callback has
					// raised _fromRound, so every step uses the branch of the starting value.
					if (_fromRound / 10 > 0)
					{
						_imgRoundFirst.gameObject.SetActive(true);
						_imgRoundSecond.gameObject.SetActive(true);

						// OnStart shrinks the sprite to 0.9, then the punch returns it toward
						// scale 1. The lambdas read the _fromRound field when the tween starts,
						// not a copy taken in the loop.
						tween = HOTween.Punch(_imgRoundFirst.transform, 0.2f,
							new TweenParms()
							.Prop("localScale", new Vector3(1, 1, 1), false)
							.OnStart(() => { _imgRoundFirst.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f); SetRound(_fromRound); }),
							4, 0.1f);
						sequence.Append(tween);

						// Both digit sprites punch in turn, but only this second callback
						// increments _fromRound, so the pair shows one number per step.
						tween = HOTween.Punch(_imgRoundSecond.transform, 0.2f,
							new TweenParms()
							.Prop("localScale", new Vector3(1, 1, 1), false)
							.OnStart(() =>
							{
								_imgRoundSecond.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
								SetRound(_fromRound);
								_fromRound += 1;
							}),
							4, 0.1f);
					}
					else
					{
						_imgRoundFirst.gameObject.SetActive(false);
						_imgRoundSecond.gameObject.SetActive(true);

						tween = HOTween.Punch(_imgRoundSecond.transform, 0.2f,
							new TweenParms()
							.Prop("localScale", new Vector3(1, 1, 1), false)
							.OnStart(() =>
							{
								_imgRoundSecond.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
								SetRound(_fromRound);
								_fromRound += 1;
							}),
							4, 0.1f);
					}

					sequence.Append(tween);
					_hotweenList.Add(tween);
					sequence.AppendInterval(_animationTime * 0.5f);
				}
			}
		}
		else
		{
			// Without a count-up, the container grows to 1.2 scale in 0.1 s and holds for
			// _animationTime.
			tween = HOTween.To(_imgContainer, 0.1f,
				new TweenParms()
				.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f))
				.Ease(EaseType.EaseInOutExpo));

			sequence.Append(tween);
			_hotweenList.Add(tween);
			sequence.AppendInterval(_animationTime);
		}

		// Slides the container out to x 2000 over _animationTime.
		tween = HOTween.To(_imgContainer, _animationTime,
			new TweenParms()
			.Prop("localPosition", new Vector3(2000, 80, -10))
			.Ease(EaseType.EaseInSine));

		sequence.Append(tween);
		_hotweenList.Add(tween);

		if (_type == Constants.ModeUIType.ModeInfinity)
		{
			// The sound plays while the sequence is being built, not when this point of the
			// sequence is reached.
			PlayUISound(UIConstants.UISound.effect_start);
		}
		else if (_type == Constants.ModeUIType.ModeBossRelay)
		{
			
		}

		sequence.AppendInterval(0.1f);
		// The final step destroys the container by its default name once every earlier tween and
		// interval has run.
		sequence.AppendCallback(() => 
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
			});
		sequence.Play();
	}
}
