using System.Text;

namespace Constants
{
    /// <summary>
    /// Fills a table text's [NAME] marks, in order, with the given values (see UIText.ReplaceText).
    /// </summary>
    public class StringReplace
    {
        private const string NameMark = "[NAME]";

        public string _NewText;

        public StringReplace()
        {
            _NewText = string.Empty;
        }

        public StringReplace(string text, params string[] values)
        {
            _NewText = Replace(text, values);
        }

        /// <summary>
        /// Fills each text with the same values; returns the filled texts in the same order.
        /// </summary>
        public string[] ChangeOriTexts(string[] texts, string[] values)
        {
            string[] result = new string[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                result[i] = Replace(texts[i], values);
            }
            return result;
        }

        /// <summary>
        /// The i-th [NAME] takes values[i]; marks beyond the values stay as they are.
        /// </summary>
        private static string Replace(string text, string[] values)
        {
            if (string.IsNullOrEmpty(text) || values == null || values.Length == 0)
            {
                return text;
            }

            StringBuilder builder = new StringBuilder();
            int start = 0;
            int valueIndex = 0;
            while (valueIndex < values.Length)
            {
                int mark = text.IndexOf(NameMark, start, System.StringComparison.Ordinal);
                if (mark < 0)
                {
                    break;
                }
                builder.Append(text, start, mark - start);
                builder.Append(values[valueIndex]);
                valueIndex++;
                start = mark + NameMark.Length;
            }
            builder.Append(text, start, text.Length - start);
            return builder.ToString();
        }
    }
}
