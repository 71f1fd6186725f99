/*
 * Shows one animated match notice in its own UI container, then closes the container and runs a
 * callback. The notices are ready/fight, deaths, a respawn countdown, buff banners, win, lose,
 * draw and time over. Create builds a container with a numbered name, Setup opens it, and Play
 * records the type and sends it to one handler per notice. Each handler turns on child widgets
 * found by SetChild and chains HOTween tweens through ScaleAnim or MoveAnim, which add every
 * tweener to the inherited _hotweenList. The last tween's completion calls Close, whose
 * CloseProccess asks UIControlManager to destroy this container by _name, and then invokes
 * completeAction.
 */
using Holoville.HOTween;
using UnityEngine;

public class UIModeNotice : UIContainerBase
{

    public enum NoticeType
    {
        ReadyFight,
        PlayerDie,
        RemoteDie,
        DieCount,
        PlayerBuffGreen,
        PlayerBuffRed,
        RemoteBuffGreen,
        RemoteBuffRed,
        Win,
        Lose,
        Draw,
        TimeOver
    }

    /// <summary>
    /// Pre-incremented in Create, so containers are named UIModeNotice1, UIModeNotice2 and so on;
    /// the shown code only ever increments it.
    /// </summary>
    public static int _CreatedCount = 0;
    /// <summary>
    /// Set by Play before it dispatches, so it holds the current notice kind while that notice
    /// animates.
    /// </summary>
    public NoticeType _Type { get; protected set; }

    /// <summary>
    /// The green buff banner and its child icon and texts serve both the player and the remote
    /// green buff; BuffAnim mirrors them for the remote side.
    /// </summary>
    protected PackedSprite _imgBuffGreen;
    protected SimpleSprite _imgBuffGreenIcon;
    protected SpriteText _txtBuffGreenName;
    protected SpriteText _txtBuffGreenContents;

    /// <summary>
    /// The red buff banner is shared the same way by the player and remote red buffs.
    /// </summary>
    protected PackedSprite _imgBuffRed;
    protected SimpleSprite _imgBuffRedIcon;
    protected SpriteText _txtBuffRedName;
    protected SpriteText _txtBuffRedContents;

    protected PackedSprite _imgPlayerDieCountBg;
    protected SpriteText _txtPlayerDieCount;

    protected PackedSprite _imgRemoteDieBg;
    protected SpriteText _txtRemoteDie;

    protected PackedSprite _imgDraw;
    protected PackedSprite _imgLose;

    /// <summary>
    /// Kept as a bare Transform because it is only toggled active and used as the parent for
    /// looking up the Ready and Fight sprites.
    /// </summary>
    protected Transform _imgReadyFightBg;
    protected PackedSprite _imgFight;
    protected PackedSprite _imgReady;

    protected PackedSprite _imgPlayerDieBg;
    protected SpriteText _txtPlayerDie;

    protected PackedSprite _imgWin;

    protected PackedSprite _imgTimeOver;
    protected SpriteText _txtTimeOver;

    public static string GetDefaultName()
    {
        return "UIModeNotice";
    }

    /// <summary>
    /// Setup opens the container before Play starts any tween. args reaches only the buff notices,
    /// where args[0] must be a boxed int buff table code.
    /// </summary>
    public static UIModeNotice Create(NoticeType type, float animTime, System.Action completeAction, params object[] args)
    {
        UIModeNotice container = Create<UIModeNotice>("UIModeNotice" + ++_CreatedCount, 351133, false, null);
        container.Setup();
        container.Play(type, animTime, completeAction, args);

        return container;
    }

    /// <summary>
    /// Turns off the base class's back-input flag for this container.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    /// <summary>
    /// Nested lookups go through the parent widget's transform, so each banner or background must
    /// exist in the hierarchy before its children can be resolved.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        _imgBuffGreen = FindChildComponent<PackedSprite>(transform, "_imgBuffGreen");
        _imgBuffGreenIcon = FindChildComponent<SimpleSprite>(_imgBuffGreen.transform, "_imgBuffGreenIcon");
        _txtBuffGreenName = FindChildComponent<SpriteText>(_imgBuffGreen.transform, "_txtBuffGreenName");
        _txtBuffGreenContents = FindChildComponent<SpriteText>(_imgBuffGreen.transform, "_txtBuffGreenContents");

        _imgBuffRed = FindChildComponent<PackedSprite>(transform, "_imgBuffRed");
        _imgBuffRedIcon = FindChildComponent<SimpleSprite>(_imgBuffRed.transform, "_imgBuffRedIcon");
        _txtBuffRedName = FindChildComponent<SpriteText>(_imgBuffRed.transform, "_txtBuffRedName");
        _txtBuffRedContents = FindChildComponent<SpriteText>(_imgBuffRed.transform, "_txtBuffRedContents");

        _imgPlayerDieCountBg = FindChildComponent<PackedSprite>(transform, "_imgPlayerDieCountBg");
        _txtPlayerDieCount = FindChildComponent<SpriteText>(_imgPlayerDieCountBg.transform, "_txtPlayerDieCount");

        _imgRemoteDieBg = FindChildComponent<PackedSprite>(transform, "_imgRemoteDieBg");
        _txtRemoteDie = FindChildComponent<SpriteText>(_imgRemoteDieBg.transform, "_txtRemoteDie");

        _imgDraw = FindChildComponent<PackedSprite>(transform, "_imgDraw");
        _imgLose = FindChildComponent<PackedSprite>(transform, "_imgLose");

        _imgReadyFightBg = transform.FindChild("_imgReadyFightBg");
        _imgFight = FindChildComponent<PackedSprite>(_imgReadyFightBg, "_imgFight");
        _imgReady = FindChildComponent<PackedSprite>(_imgReadyFightBg, "_imgReady");

        _imgPlayerDieBg = FindChildComponent<PackedSprite>(transform, "_imgPlayerDieBg");
        _txtPlayerDie = FindChildComponent<SpriteText>(_imgPlayerDieBg.transform, "_txtPlayerDie");

        _imgWin = FindChildComponent<PackedSprite>(transform, "_imgWin");

        _imgTimeOver = FindChildComponent<PackedSprite>(transform, "_imgTimeOver");
        _txtTimeOver = FindChildComponent<SpriteText>(_imgTimeOver.transform, "_txtTimeOver");
    }

    /// <summary>
    /// Runs the base close steps first and then has the manager destroy the container registered
    /// under _name.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup()
    {
        Open();
    }

    public void Play(NoticeType type, float animTime, System.Action completeAction, params object[] args)
    {
        _Type = type;

        // Only the two player buff notices play a sound. A value outside these cases starts no
        // tween, so Close and completeAction are never reached.
        switch (type)
        {
            case NoticeType.ReadyFight:
                ReadyFight(animTime, completeAction);
                break;
            case NoticeType.PlayerDie:
                PlayerDie(animTime, completeAction);
                break;
            case NoticeType.RemoteDie:
                RemoteDie(animTime, completeAction);
                break;
            case NoticeType.DieCount:
                DieCount(animTime, completeAction);
                break;
            case NoticeType.PlayerBuffGreen:
                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_good);
                PlayerBuffGreen(animTime, completeAction, args);
                break;
            case NoticeType.PlayerBuffRed:
                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_bad);
                PlayerBuffRed(animTime, completeAction, args);
                break;
            case NoticeType.RemoteBuffGreen:
                RemoteBuffGreen(animTime, completeAction, args);
                break;
            case NoticeType.RemoteBuffRed:
                RemoteBuffRed(animTime, completeAction, args);
                break;
            case NoticeType.Win:
                Win(animTime, completeAction);
                break;
            case NoticeType.Lose:
                Lose(animTime, completeAction);
                break;
            case NoticeType.Draw:
                Draw(animTime, completeAction);
                break;
            case NoticeType.TimeOver:
                TimeOver(animTime, completeAction);
                break;
        }
    }

    /// <summary>
    /// Ready scales from zero to full size over animTime and is then swapped for Fight, which pops
    /// in over a fixed 0.5 seconds. Close and the callback run only after both, about animTime +
    /// 0.5 seconds in total.
    /// </summary>
    void ReadyFight(float animTime, System.Action completeAction)
    {
        _imgReadyFightBg.gameObject.SetActive(true);
        _imgFight.gameObject.SetActive(false);

        ScaleAnim(_imgReady.transform, animTime,
            () =>
            {
                _imgReady.gameObject.SetActive(false);
                _imgFight.gameObject.SetActive(true);

                ScaleAnim(_imgFight.transform, 0.5f,
                    () =>
                    {
                        Close();

                        if (null != completeAction)
                            completeAction();
                    });
            });
    }

    /// <summary>
    /// The localized death text pops from zero to full scale over animTime, and then the notice
    /// closes.
    /// </summary>
    void PlayerDie(float animTime, System.Action completeAction)
    {
        _imgPlayerDieBg.gameObject.SetActive(true);
        _txtPlayerDie.Text = LocalizationUtil.GetMent(920236202);

        ScaleAnim(_txtPlayerDie.transform, animTime,
            () =>
            {
                Close();

                if (null != completeAction)
                    completeAction();
            });
    }

    void RemoteDie(float animTime, System.Action completeAction)
    {
        _imgRemoteDieBg.gameObject.SetActive(true);
        _txtRemoteDie.Text = LocalizationUtil.GetMent(920236201);

        ScaleAnim(_txtRemoteDie.transform, animTime,
            () =>
            {
                Close();

                if (null != completeAction)
                    completeAction();
            });
    }

    /// <summary>
    /// animTime is read as whole seconds and truncated. Each call shows the number, pops it in over
    /// one second and recurses with one less. For 3.7 it shows 3, 2 and 1, then closes after about
    /// 3 seconds. For 0.5 it shows 0, decrements to -1 and closes after one second.
    /// </summary>
    void DieCount(float animTime, System.Action completeAction)
    {
        _imgPlayerDieCountBg.gameObject.SetActive(true);

        int time = (int)animTime;
        // The template is fetched again on every recursive step, so the placeholder is present
        // each time it is replaced.
        _txtPlayerDieCount.Text = LocalizationUtil.GetMent(920219504);

        // Replaces the first [NAME] token with the count. The localized text must contain the
        // token, because IndexOf would return -1 and Remove would throw
        // ArgumentOutOfRangeException.
        string replace = "[NAME]";
        int replaceStartIndex = _txtPlayerDieCount.Text.IndexOf(replace);
        _txtPlayerDieCount.Text = _txtPlayerDieCount.Text.Remove(replaceStartIndex, replace.Length);
        _txtPlayerDieCount.Text = _txtPlayerDieCount.Text.Insert(replaceStartIndex, time.ToString());
        ScaleAnim(_txtPlayerDieCount.transform, 1,
            () =>
            {
                time--;

                if (0 < time)
                {
                    DieCount(time, completeAction);
                }
                else
                {
                    Close();

                    if (null != completeAction)
                        completeAction();
                }
            });
    }

    void PlayerBuffGreen(float animTime, System.Action completeAction, params object[] args)
    {
        BuffAnim(_imgBuffGreen, _imgBuffGreenIcon, _txtBuffGreenName, _txtBuffGreenContents, animTime, completeAction, args, false);
    }

    void PlayerBuffRed(float animTime, System.Action completeAction, params object[] args)
    {
        BuffAnim(_imgBuffRed, _imgBuffRedIcon, _txtBuffRedName, _txtBuffRedContents, animTime, completeAction, args, false);
    }

    void RemoteBuffGreen(float animTime, System.Action completeAction, params object[] args)
    {
        BuffAnim(_imgBuffGreen, _imgBuffGreenIcon, _txtBuffGreenName, _txtBuffGreenContents, animTime, completeAction, args, true);
    }

    void RemoteBuffRed(float animTime, System.Action completeAction, params object[] args)
    {
        BuffAnim(_imgBuffRed, _imgBuffRedIcon, _txtBuffRedName, _txtBuffRedContents, animTime, completeAction, args, true);
    }

    /// <summary>
    /// args must have at least one element. If args[0] is not an int, nothing is shown, Close is
    /// not called and completeAction never runs.
    /// </summary>
    void BuffAnim(PackedSprite bg, SimpleSprite icon, SpriteText name, SpriteText contents, float animTime, System.Action completeAction, object[] args, bool isRight)
    {
        if (null != args[0] && args[0] is int)
        {
            bg.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            name.gameObject.SetActive(true);
            contents.gameObject.SetActive(true);

            // args[0] is a boxed object, so it is converted before being used as the data table
            // key.
            int tableCode = System.Convert.ToInt32(args[0]);

            SetBuffImage(icon, tableCode);
            SetBuffText(name, contents, tableCode);

            // Only x is rewritten. With width 300, start x = -640 - 150 = -790 and end x = -490,
            // so the banner slides in by exactly its own width.
            float bgRealWidth = bg.width;

            Vector3 startPos = bg.transform.localPosition;
            startPos.x = -640f - (bgRealWidth / 2);
            Vector3 endPos = startPos;
            endPos.x += bgRealWidth;

            // The x positions are negated for the right side: with width 300 it slides from 790 to
            // 490. Negating localScale.x on bg mirrors the banner, and flipping the icon and texts
            // found under it as well cancels the parent flip, so their images read normally. Their
            // anchors switch to Middle_Right to match the mirrored layout.
            if (isRight)
            {
                startPos.x = -(1 * startPos.x);
                endPos.x = -(1 * endPos.x);

                Transform[] trans = 
                {
                    bg.transform, icon.transform, contents.transform, name.transform
                };

                for (int i = 0; i < trans.Length; i++)
                {
                    trans[i].localScale = new Vector3(-trans[i].localScale.x, trans[i].localScale.y, trans[i].localScale.z);                    
                }

                name.Anchor = SpriteText.Anchor_Pos.Middle_Right;
                contents.Anchor = SpriteText.Anchor_Pos.Middle_Right;
            }

            // Slides in over animTime with no delay, then slides back out over animTime after a
            // 2-second delay. With animTime 0.5, the notice closes after about 3 seconds.
            MoveAnim(bg.transform, animTime, startPos, endPos,
                () =>
                {
                    MoveAnim(bg.transform, animTime, endPos, startPos,
                        () =>
                        {
                            Close();

                            if (null != completeAction)
                                completeAction();
                        }, 2);
                }, 0);
        }
    }

    /// <summary>
    /// Win, Lose and Draw share one pattern: the image pops from zero to full scale over animTime,
    /// then the container closes and the callback runs.
    /// </summary>
    void Win(float animTime, System.Action completeAction)
    {
        _imgWin.gameObject.SetActive(true);

        ScaleAnim(_imgWin.transform, animTime,
        () =>
        {
            Close();
            if (null != completeAction)
                completeAction();
        });
    }

    void Lose(float animTime, System.Action completeAction)
    {
        _imgLose.gameObject.SetActive(true);

        ScaleAnim(_imgLose.transform, animTime,
        () =>
        {
            Close();
            if (null != completeAction)
                completeAction();
        });
    }

    void Draw(float animTime, System.Action completeAction)
    {
        _imgDraw.gameObject.SetActive(true);

        ScaleAnim(_imgDraw.transform, animTime,
        () =>
        {
            Close();
            if (null != completeAction)
                completeAction();
        });
    }

    /// <summary>
    /// The whole time-over image is scaled, so its text child grows with it.
    /// </summary>
    void TimeOver(float animTime, System.Action completeAction)
    {
        _imgTimeOver.gameObject.SetActive(true);
        _txtTimeOver.Text = LocalizationUtil.GetMent(920234201);

        ScaleAnim(_imgTimeOver.transform, animTime,
        () =>
        {
            Close();
            if (null != completeAction)
                completeAction();
        });
    }

    void SetBuffImage(SimpleSprite target, int tableCode)
    {
        // GetData returns an object that is cast to int as the icon key. The icon is set at 88 by
        // 88.
        int buffImgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "icon_img_key");
        ChangeSimpleSprite(target, buffImgKey, 88, 88, false, null, true);
    }


    /// <summary>
    /// Both texts come from the same buff table code: the title through FindName, and the body
    /// through the table's name_code column.
    /// </summary>
    void SetBuffText(SpriteText targetName, SpriteText targetContents, int tableCode)
    {
        targetName.Text = LocalizationUtil.FindName(tableCode);

        int buffText = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "name_code");
        targetContents.Text = LocalizationUtil.GetMent(buffText);
    }

    /// <summary>
    /// Shorthand that fades the sprite's Color from black to white with no delay.
    /// </summary>
    void ColorAnim(PackedSprite target, float animTime, System.Action completeAction)
    {
        ColorAnim(target, animTime, Color.black, Color.white, completeAction, 0);
    }

    void ColorAnim(PackedSprite target, float animTime, Color start, Color end, System.Action completeAction, float delay)
    {
        // The start colour is applied at once, so the sprite shows it during any delay before the
        // tween begins.
        target.Color = start;

        Tweener tweener = HOTween.To(target, animTime, new TweenParms()
             .Prop("Color", end)
             .Delay(delay)
             .OnComplete(
             () =>
             {
             if (null != completeAction)
                completeAction();
             }));

        // Stored in the inherited _hotweenList along with this container's other tweens.
        _hotweenList.Add(tweener);
    }

    void MoveAnim(Transform target, float animTime, System.Action completeAction)
    {
        // Shorthand that moves from the local origin to (1,1,1) with no delay.
        MoveAnim(target, animTime, new Vector3(0, 0, 0), Vector3.one, completeAction, 0);
    }

    void MoveAnim(Transform target, float animTime, Vector3 start, Vector3 end, System.Action completeAction, float delay)
    {
        // The start position is set immediately, so during a delay the target waits at start.
        // BuffAnim relies on this to hold the banner for its 2-second pause.
        target.localPosition = start;

        Tweener tweener = HOTween.To(target, animTime, new TweenParms()
             .Prop("localPosition", end)
             .Delay(delay)
             .OnComplete(
             () =>
             {
                 if (null != completeAction)
                     completeAction();
             }));

        _hotweenList.Add(tweener);
    }

    void ScaleAnim(Transform target, float animTime, System.Action completeAciton)
    {
        // The default pop-in, from zero scale to unit scale, is used by every notice except the
        // buff banners.
        ScaleAnim(target, animTime, new Vector3(0, 0, 0), Vector3.one, completeAciton);
    }

    /// <summary>
    /// Unlike MoveAnim and ColorAnim there is no delay parameter, so the scale tween begins as soon
    /// as it is created.
    /// </summary>
    void ScaleAnim(Transform target, float animTime, Vector3 start, Vector3 end, System.Action completeAction)
    {
        target.localScale = start;

        Tweener tweener = HOTween.To(target, animTime, new TweenParms()
             .Prop("localScale", end)
             .OnComplete(
             () =>
             {
                 if (null != completeAction)
                     completeAction();
             }));

        _hotweenList.Add(tweener);
    }
}
