using System;

namespace AudioSync
{
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces only the first ordinal occurrence of search; the text is returned unchanged
        /// when search is absent.
        /// </summary>
        public static String ReplaceFirst(this String text, String search, String replace)
        {
            int pos = text.IndexOf(search, StringComparison.Ordinal);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        /// <summary>
        /// Wraps the text in double quotes.
        /// </summary>
        public static String WQuotes(this String text)
        {
            return "\"" + text + "\"";
        }
    }
}
