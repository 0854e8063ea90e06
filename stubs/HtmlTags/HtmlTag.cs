// Small replacement for the outside library HtmlTags (class HtmlTag), written from this project's
// callers (007 SelvaVan, rtf/RtfToHtml.cs): a tag name, inline styles, encoded text and child tags,
// rendered as HTML.
namespace HtmlTags
{
    using System.Collections.Generic;
    using System.Text;

    public class HtmlTag
    {
        private readonly string _tag;
        private readonly List<KeyValuePair<string, string>> _styles = new List<KeyValuePair<string, string>>();
        private string _text;

        public HtmlTag(string tag)
        {
            _tag = tag;
            Children = new List<HtmlTag>();
        }

        public List<HtmlTag> Children { get; }

        /// <summary>
        /// Adds one CSS property to the style attribute and returns this tag.
        /// </summary>
        public HtmlTag Style(string key, string value)
        {
            _styles.Add(new KeyValuePair<string, string>(key, value));
            return this;
        }

        /// <summary>
        /// Sets the tag's text (HTML-encoded when rendered, written before the children) and
        /// returns this tag.
        /// </summary>
        public HtmlTag Text(string text)
        {
            _text = text;
            return this;
        }

        /// <summary>
        /// Renders the tag followed by a line break. The content stays on one line, as white space
        /// inside text-level content would show in the page.
        /// </summary>
        public string ToPrettyString()
        {
            var sb = new StringBuilder();
            Render(sb);
            return sb.Append("\r\n").ToString();
        }

        private void Render(StringBuilder sb)
        {
            sb.Append('<').Append(_tag);
            if (_styles.Count > 0)
            {
                sb.Append(" style=\"");
                for (var i = 0; i < _styles.Count; i++)
                {
                    if (i > 0)
                        sb.Append(';');
                    sb.Append(Encode(_styles[i].Key)).Append(':').Append(Encode(_styles[i].Value));
                }
                sb.Append('"');
            }
            sb.Append('>');
            if (_text != null)
                sb.Append(Encode(_text));
            foreach (var child in Children)
                child.Render(sb);
            sb.Append("</").Append(_tag).Append('>');
        }

        private static string Encode(string value)
        {
            if (value == null)
                return "";
            var sb = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': sb.Append("&quot;"); break;
                    case '\'': sb.Append("&#39;"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
