/*
 * Fades a full-screen button's color in and out with HOTween by tweening only its alpha. A
 * UIFadeInfo carries durations, delays, the color and four optional callbacks; Create builds the
 * container, and Setup stores that info and applies the start color. In tweens alpha to 1 and Out
 * tweens it to 0, keeping RGB. InOut chains them by setting _inOut so that InComplete starts Out.
 * With autoDestroy set, OutComplete closes the container and CloseProccess destroys it.
 */
using System;
using Holoville.HOTween;
using HOTween_v2;
using TagName = Constants.UITag;

public class UIFade : UIContainerBase
{
    public class UIFadeInfo
    {
        public float _inDuration;
        public float _outDuration;
        public float _inDelay;
        public float _outDelay;

        public Action _inStartAction;
        public Action _inCompleteAction;
        public Action _outStartAction;
        public Action _outCompleteAction;

        public UnityEngine.Color _color;

        public UIFadeInfo(Action inCompleteAction, Action outCompleteAction)
        {
            // Defaults: one second each way, no delay, transparent black, and no start callbacks.
            Setup(1.0f, 1.0f, 0.0f, 0.0f, null, inCompleteAction, null, outCompleteAction, new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f));
        }

        public UIFadeInfo(float inDelay, float outDelay, Action inCompleteAction, Action outCompleteAction)
        {
            Setup(1.0f, 1.0f, inDelay, outDelay, null, inCompleteAction, null, outCompleteAction, new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f));
        }

        /// <summary>
        /// default(Color) is transparent black (0,0,0,0), the same start color the shorter
        /// constructors use.
        /// </summary>
        public UIFadeInfo(float inDuration, float outDuration, float inDelay, float outDelay, Action inCompleteAction, Action outCompleteAction, UnityEngine.Color color = default(UnityEngine.Color))
        {
            Setup(inDuration, outDuration, inDelay, outDelay, null, inCompleteAction, null, outCompleteAction, color);
        }

        public UIFadeInfo(float inDuration, float outDuration, float inDelay, float outDelay, Action inStartAction, Action inCompleteAction, Action outStartAction, Action outCompleteAction = null, UnityEngine.Color color = default(UnityEngine.Color))
        {
            Setup(inDuration, outDuration, inDelay, outDelay, inStartAction, inCompleteAction, outStartAction, outCompleteAction, color);
        }

        public void Setup(float inDuration, float outDuration, float inDelay, float outDelay, Action inStartAction, Action inCompleteAction, Action outStartAction, Action outCompleteAction, UnityEngine.Color color)
        {
            _inDuration = inDuration;
            _outDuration = outDuration;
            _inDelay = inDelay;
            _outDelay = outDelay;

            _inStartAction = inStartAction;
            _inCompleteAction = inCompleteAction;
            _outStartAction = outStartAction;
            _outCompleteAction = outCompleteAction;

            _color = color;
        }
    }

    private UIFadeInfo _info = null;
    private bool _autoDestroy = false;

    private UIButton _btnFade = null;

    /// <summary>
    /// Set only by InOut and never cleared. After one InOut, any later call to In also runs Out
    /// when it completes.
    /// </summary>
    private Action _inOut = null;

    public static string GetDefaultName()
    {
        return "UIFade";
    }

    public static UIFade Create(UIFadeInfo info, bool autoDestroy = true)
    {
        // autoDestroy defaults to true, so a fade created without it removes itself after its
        // first Out completes.
        UIFade _container = Create<UIFade>(GetDefaultName(), 351114, false);
        _container.Setup(info, autoDestroy);

        return _container;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    /// <summary>
    /// Opens the container as soon as it wakes; no fade starts until In, Out or InOut is called.
    /// </summary>
    protected override void _Awake()
    {
        Open();
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _btnFade = FindChildComponent<UIButton>(this.transform, "_btnFade");
    }

    public void Setup(UIFadeInfo info, bool autoDestroy)
    {
        _info = info;
        _autoDestroy = autoDestroy;

        // This is the starting color. With the default alpha 0 the overlay begins invisible, and
        // In raises only the alpha.
        _btnFade.Color = _info._color;
    }

    public void In()
    {
        Tweener tween = HOTween.To(_btnFade, _info._inDuration,
                                   new TweenParms().Prop("Color", new UnityEngine.Color(_info._color.r, _info._color.g, _info._color.b, 1.0f))
                                                   .Delay(_info._inDelay)
                                                   .OnStart(InStart)
                                                   .OnComplete(InComplete));

        _hotweenList.Add(tween);
    }

    public void Out()
    {
        Tweener tween = HOTween.To(_btnFade, _info._outDuration,
                                   new TweenParms().Prop("Color", new UnityEngine.Color(_info._color.r, _info._color.g, _info._color.b, 0.0f))
                                                   .Delay(_info._outDelay)
                                                   .OnStart(OutStart)
                                                   .OnComplete(OutComplete));

        _hotweenList.Add(tween);
    }

    private void InStart()
    {
        if (_info._inStartAction != null)
        {
            _info._inStartAction();
        }
    }

    /// <summary>
    /// The caller's callback runs before the chain, so it sees the screen fully faded in before Out
    /// starts.
    /// </summary>
    private void InComplete()
    {
        if (_info._inCompleteAction != null)
        {
            _info._inCompleteAction();
        }

        if (_inOut != null)
        {
            _inOut();
        }
    }

    private void OutStart()
    {        
        if (_info._outStartAction != null)
        {
            _info._outStartAction();
        }
    }

    private void OutComplete()
    {
        if (_info._outCompleteAction != null)
        {
            _info._outCompleteAction();
        }

        // Without auto-destroy the container stays after fading out and can be faded again.
        if (_autoDestroy == true)
        {
            Close();
        }
    }

    public void InOut()
    {
        _inOut = InOutAction;

        In();
    }

    private void InOutAction()
    {
        Out();
    }
}
