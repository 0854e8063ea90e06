/*
 * Static helpers that turn model values and plain text into RTF fragments: alignment control
 * words, decoration flags and text escaped for an RTF body.
 */
namespace SelvaVan.rtf
{
    using System;
    using System.Text;
    using System.Web;

    using Models;

    internal static class ObjectToRtfHelper
    {
        internal static string AlignmentToString(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Left:
                    return "\\ql";
                case Alignment.Center:
                    return "\\qc";
                case Alignment.Right:
                    return "\\qr";
                case Alignment.Justify:
                    return "\\qj";
                // Any value outside the four named ones falls back to left alignment.
                default:
                    return "\\ql";
            }
        }

        /// <summary>
        /// Appends the control words for bold, strike, underline and italic in that order, so
        /// Bold|Italic gives "\b\i"; null or no matching flag gives an empty string, and the result
        /// has no trailing space.
        /// </summary>
        internal static string TextDecorationToString(TextDecoration? textDecoration)
        {
            var styles = string.Empty;

            if (textDecoration.HasValue && textDecoration.Value.HasFlag(TextDecoration.Bold))
                styles += "\\b";

            if (textDecoration != null && textDecoration.Value.HasFlag(TextDecoration.Strike))
                styles += "\\strike";

            if (textDecoration != null && textDecoration.Value.HasFlag(TextDecoration.Underline))
                styles += "\\ul";

            if (textDecoration != null && textDecoration.Value.HasFlag(TextDecoration.Italic))
                styles += "\\i";

            return styles;
        }

        internal static string FilterText(string data)
        {
            // CR, LF and tabs are removed, not turned into spaces, before entities are decoded, so
            // a newline written as an entity survives.
            data = data.Replace("\r", "");
            data = data.Replace("\n", "");
            data = data.Replace("\t", "");

            data = HttpUtility.HtmlDecode(data);

            StringBuilder sbRtf = new StringBuilder();
            foreach (char c in data)
            {
                // Characters 128-255 become a two-digit hex escape in lowercase, for example 'é'
                // (233) becomes \'e9. Characters above 255 take the Unicode form \uN?, for example
                // '€' (8364) becomes \u8364?.
                if (c > 255)
                {
                    sbRtf.Append("\\u" + (short)c + "?");
                }
                else if (c > 127)
                {
                    sbRtf.Append("\\'" + ((int)c).ToString("X2").ToLower());
                }
                else if (c == '\\' || c == '{' || c == '}')
                {
                    // Backslash and braces are RTF syntax characters, so each gets a backslash in
                    // front.
                    sbRtf.Append('\\').Append(c);
                }
                else
                {
                    sbRtf.Append(c);
                }
            }
            return sbRtf.ToString().Replace("\\\\u00A0", " \\~");
        }
    }
}
