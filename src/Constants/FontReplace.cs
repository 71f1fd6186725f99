namespace Constants
{
    /// <summary>
    /// Turns a table text's [DECOLOR] marks into the given default colour tag (e.g. "[#ffffff]"),
    /// so coloured words return to the text's own colour (see UIText.ReplaceColor).
    /// </summary>
    public class FontReplace
    {
        private const string DefaultColorMark = "[DECOLOR]";

        public string _NewText;
        /// <summary>
        /// Character size the text asks for; 0 keeps the label's own size.
        /// </summary>
        public int _fontSize = 0;

        public FontReplace(string text, string defaultColor)
        {
            _NewText = string.IsNullOrEmpty(text) ? text : text.Replace(DefaultColorMark, defaultColor);
        }
    }
}
