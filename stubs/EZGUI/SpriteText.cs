// Stand-in for EZ GUI's SpriteText: a text label that keeps its text, colour, character size, anchor and
// maximum width, and measures itself without a font: each character (colour tags aside: [#FFFFFF], or a
// Color's own string form RGBA(1.000, 1.000, 1.000, 1.000), so that a Color added to a string colours it)
// is characterSize wide - as src itself reckons text length - and lines are characterSize high, wrapped
// at maxWidth when that is set. It draws nothing.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public enum Anchor_Pos
    {
        Middle_Left,
        Middle_Center,
        Middle_Right,
    }

    private static readonly Regex ColorTag = new Regex(@"\[#[0-9A-Fa-f]{6,8}\]|RGBA\([0-9., ]*\)");

    [SerializeField]
    private string _text = string.Empty;
    private Color _color = Color.white;
    private Anchor_Pos _anchor;

    public float characterSize = 1f;

    public float maxWidth;

    protected bool m_awake;

    protected virtual void Awake()
    {
        m_awake = true;
        if (GetComponent<Renderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }
    }

    public string Text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; }
    }

    public Color Color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Anchor_Pos Anchor
    {
        get { return _anchor; }
        set { _anchor = value; }
    }

    public float BaseHeight
    {
        get { return characterSize; }
    }

    public float TotalWidth
    {
        get
        {
            float widest = 0f;
            foreach (string line in Lines())
            {
                widest = Mathf.Max(widest, line.Length * characterSize);
            }
            return widest;
        }
    }

    public Vector2 Size
    {
        get { return new Vector2(TotalWidth, GetDisplayLineCount() * BaseHeight); }
    }

    public void SetColor(Color c)
    {
        _color = c;
    }

    public void SetCharacterSize(float size)
    {
        characterSize = size;
    }

    public void SetAnchor(Anchor_Pos anchor)
    {
        _anchor = anchor;
    }

    public void SetMaxWidth(float width)
    {
        maxWidth = width;
    }

    public int GetDisplayLineCount()
    {
        return Lines().Count;
    }

    /// <summary>
    /// The lines as shown: split at line breaks, then wrapped at maxWidth (at a space where there is one).
    /// </summary>
    private List<string> Lines()
    {
        List<string> lines = new List<string>();
        int perLine = maxWidth > 0f && characterSize > 0f ? Mathf.Max(1, (int)(maxWidth / characterSize)) : int.MaxValue;
        foreach (string raw in ColorTag.Replace(_text, string.Empty).Split('\n'))
        {
            string rest = raw;
            while (rest.Length > perLine)
            {
                int cut = rest.LastIndexOf(' ', perLine);
                if (cut <= 0)
                {
                    cut = perLine;
                }
                lines.Add(rest.Substring(0, cut));
                rest = rest.Substring(cut).TrimStart(' ');
            }
            lines.Add(rest);
        }
        return lines;
    }
}
