/*
 * A SpriteText whose content is filled from the data table and from localization by code. On
 * Awake, a positive keyIndex that has data under the key column sets the text, either through
 * ReplaceColor with a white default colour or through SetText. The key column chooses the lookup:
 * names containing "description" use GetMent, names containing "title" use GetName, and any other
 * name leaves the text alone. Append collects pieces of text, and Apply writes them out.
 */
using UnityEngine;
using System.Text;

public class UIText : SpriteText
{
    private enum REPLACE_TYPE { NONE = 0, COLOR }
    [SerializeField]
    private int keyIndex = 0;
    [SerializeField]
    private string key = "description";
    [SerializeField]
    private REPLACE_TYPE replace = REPLACE_TYPE.NONE;
    StringBuilder _sb = null;

    protected override void Awake()
    {
        if (m_awake)
            return;

        base.Awake();

        if (keyIndex <= 0) return;
        if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(keyIndex, key)) return;

        if (replace == REPLACE_TYPE.COLOR)
        {
            ReplaceColor(keyIndex, "[#FFFFFF]");
        }
        else
        {
            SetText(keyIndex);
        }
    }

    public void SetText(int code)
    {
        keyIndex = code;
        if (key.Contains("description"))
            Text = LocalizationUtil.GetMent(code);
        else if (key.Contains("title"))
            Text = LocalizationUtil.GetName(code);
    }

    /// <summary>
    /// The components are given on a 0 to 255 scale and divided down. For example, (255, 128, 0)
    /// becomes roughly (1, 0.502, 0, 1) with the default alpha.
    /// </summary>
    public void SetFontColor(float r, float g, float b, float a = 255f)
    {
        SetColor(new Color(r / 255f, g / 255f, b / 255f, a / 255f));
    }

    public void SetText(int code, string column)
    {
        key = column;
        SetText(code);
    }

    public void SetTextKey(string column)
    {
        key = column;
    }

    /// <summary>
    /// When [NAME] is present, the [DECOLOR] check runs on the text after the names are replaced.
    /// Without [NAME], only the colour markers are converted.
    /// </summary>
    public void ReplaceText(int code, string defColor, params string[] args)
    {
        keyIndex = code;
        string text = ((string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, key));
        if (text.Contains("[NAME]"))
        {
            Constants.StringReplace nameReturn = new Constants.StringReplace(text, args);
            if (nameReturn._NewText.Contains("[DECOLOR]"))
            {
                Constants.FontReplace fontReturn = new Constants.FontReplace(nameReturn._NewText, defColor);
                Text = fontReturn._NewText;
            }
            else
            {
                Text = nameReturn._NewText;
            }
        }
        else if (text.Contains("[DECOLOR]"))
        {
            Constants.FontReplace fontReturn = new Constants.FontReplace(text, defColor);
            Text = fontReturn._NewText;
        }
        else
        {
            Text = text;
        }
    }

    /// <summary>
    /// Unlike ReplaceText and ReplaceColor, this leaves keyIndex unchanged.
    /// </summary>
    public void ReplaceName(int code, params string[] args)
    {
        string text = ((string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, key));
        if (!text.Contains("[NAME]"))
        {
            Text = text;
            return;
        }
        Constants.StringReplace nameReturn = new Constants.StringReplace(text, args);
        Text = nameReturn._NewText;
    }

    public void ReplaceColor(int code, string defColor)
    {
        keyIndex = code;
        string text = ((string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, key));
        if (!text.Contains("[DECOLOR]"))
        {
            Text = text;
            return;
        }
        Constants.FontReplace fontReturn = new Constants.FontReplace(text, defColor);
        Text = fontReturn._NewText;
    }

    /// <summary>
    /// Uses the same column rule as SetText, but adds to the buffer and does not replace Text.
    /// </summary>
    public void Append(int code)
    {
        keyIndex = code;
        if (key.Contains("description"))
            Append(LocalizationUtil.GetMent(code));
        else if (key.Contains("title"))
            Append(LocalizationUtil.GetName(code));
    }

    public void Append(string str)
    {
        if (_sb == null)
        {
            _sb = new StringBuilder();
        }

        _sb.Append(str);
    }

    /// <summary>
    /// Writes everything appended since the last Apply, then empties the buffer so the next batch
    /// starts fresh.
    /// </summary>
    public void Apply()
    {
        Text = _sb.ToString();
        _sb.Length = 0;
    }
}
