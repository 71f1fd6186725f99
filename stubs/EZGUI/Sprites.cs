// Stand-in for EZ GUI's sprites: SpriteRoot, AutoSpriteBase, SimpleSprite, PackedSprite (and EZAnimation's
// easing enum). They keep their state - size, colour, anchor, hidden flag, texture, the animation, frame
// and state that play - and draw nothing. There is no sprite art, so every animation a sprite is asked
// for exists as a blank placeholder; one named by a number has that index, the others count in the
// order first asked.
using UnityEngine;

public class EZAnimation
{
    public enum EASING_TYPE
    {
        Linear,
    }
}

public class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD
    {
    }

    private Color _color = Color.white;
    private bool _hidden;
    private ANCHOR_METHOD _anchor;

    public float width { get; set; }

    public float height { get; set; }

    public Color Color
    {
        get { return _color; }
        set { SetColor(value); }
    }

    /// <summary>
    /// A sprite draws through a renderer, which it brings along as EZ GUI's sprites require one.
    /// </summary>
    protected virtual void Awake()
    {
        if (GetComponent<Renderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }
    }

    public virtual void SetColor(Color c)
    {
        _color = c;
    }

    public void SetSize(float w, float h)
    {
        width = w;
        height = h;
    }

    public void SetAnchor(ANCHOR_METHOD anchor)
    {
        _anchor = anchor;
    }

    public void Hide(bool tf)
    {
        _hidden = tf;
        Renderer spriteRenderer = GetComponent<Renderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = !tf;
        }
    }
}

public class SimpleSprite : SpriteRoot
{
    private Texture2D _texture;
    private Material _material;
    private Vector2 _lowerLeftPixel;
    private Vector2 _pixelDimensions;

    public void SetTexture(Texture2D texture)
    {
        _texture = texture;
    }

    public void Setup(float w, float h, Vector2 lowerLeftPixel, Vector2 pixelDimensions, Material material)
    {
        SetSize(w, h);
        _lowerLeftPixel = lowerLeftPixel;
        _pixelDimensions = pixelDimensions;
        _material = material;
        GetComponent<Renderer>().material = material;
    }
}

public class AutoSpriteBase : SpriteRoot
{
    private readonly System.Collections.Generic.List<string> _animNames = new System.Collections.Generic.List<string>();
    private int _curAnimIndex = -1;
    private int _curFrame;
    private int _state;
    private bool _animating;

    public int CurAnimIndex
    {
        get { return _curAnimIndex; }
    }

    public Vector2 ImageSize
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>
    /// The placeholder animation of that name (never null: the stand-in has no art to lack one).
    /// </summary>
    public object GetAnim(string name)
    {
        return IndexOfAnim(name);
    }

    public void PlayAnim(string name)
    {
        PlayAnim(IndexOfAnim(name));
    }

    public void PlayAnim(int index)
    {
        _curAnimIndex = index;
        _curFrame = 0;
        _animating = true;
    }

    public void StopAnim()
    {
        _animating = false;
    }

    public void SetFrame(int frame)
    {
        _curFrame = frame;
    }

    public void SetCurFrame(int frame)
    {
        _curFrame = frame;
    }

    public virtual void SetState(int index)
    {
        _state = index;
        PlayAnim(index);
    }

    public void UpdateUVs()
    {
    }

    private int IndexOfAnim(string name)
    {
        int index;
        if (int.TryParse(name, out index))
        {
            return index;
        }
        if (!_animNames.Contains(name))
        {
            _animNames.Add(name);
        }
        return _animNames.IndexOf(name);
    }
}

public class PackedSprite : AutoSpriteBase
{
}
