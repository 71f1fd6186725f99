/*
 * Shows one stat-change line for equipment. Awake finds the background and its label. Setup
 * colours the label by whether the value fell, then writes the localized stat name followed by the
 * difference.
 */
using UnityEngine;
using System.Text;

public class UIImgEquipChange : UIContainerRoot {
    protected PackedSprite _imgBg;
    protected SpriteText _txtBg;

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txtBg = FindChildComponent<SpriteText>(_imgBg.transform, "_txtBg");
    }

    public void Setup(int mentCode, float prev, float cur)
    {
        // An unchanged value counts as a gain and gets the green colour.
        if (prev <= cur)
            _txtBg.SetColor(new Color(0.0f, 0.9333f, 0.1765f));
        else
            _txtBg.SetColor(new Color(1f, 0.2039f, 0.2353f));
        StringBuilder str = new StringBuilder();
        switch (mentCode)
        {
            // These codes show whole-number differences with culture group separators; "+" appears
            // only on a strict rise, so 100 to 150 gives "+50" and 150 to 100 gives "-50".
            case 920248207:
            case 920248208:
            case 920248209:
                str.Append(LocalizationUtil.GetMent(mentCode));
                str.Append("  ");
                if (cur > prev)
                    str.Append("+");
                str.Append((cur - prev).ToString("N0"));
                _txtBg.Text = str.ToString();
                break;
            // These codes show a percentage with at most one decimal and no "+": 1.5 to 3.25 gives
            // "1.8%". Any other code leaves the label text unchanged.
            case 920248210:
            case 920248211:
            case 920248212:
            case 920248213:
            case 920248214:
            case 920248215:
                str.Append(LocalizationUtil.GetMent(mentCode));
                str.Append("  ");
                str.Append((cur - prev).ToString("0.#"));
                str.Append("%");
                _txtBg.Text = str.ToString();
                break;
        }
    }
}
