// Small replacement for the outside library RtfDomParser, written from this project's callers
// (007 SelvaVan: html/ParseHtml.cs builds this DOM and writes RTF from it, rtf/RtfToHtml.cs loads RTF
// into it and walks it). Only the members those files use.
namespace RtfDomParser
{
    using System.Collections;
    using System.Text;

    /// <summary>
    /// A node of the RTF DOM; its text is the text of its child elements.
    /// </summary>
    public class RTFDomElement
    {
        public RTFDomElement()
        {
            Elements = new RTFDomElementList();
        }

        public RTFDomDocument OwnerDocument { get; set; }

        public RTFDomElementList Elements { get; }

        public virtual string InnerText
        {
            get
            {
                var sb = new StringBuilder();
                foreach (RTFDomElement element in Elements)
                    sb.Append(element.InnerText);
                return sb.ToString();
            }
        }
    }

    public class RTFDomElementList : CollectionBase
    {
        public RTFDomElement this[int index]
        {
            get => (RTFDomElement)List[index];
            set => List[index] = value;
        }

        public RTFDomElement LastElement => Count > 0 ? this[Count - 1] : null;

        public int Add(RTFDomElement element)
        {
            return List.Add(element);
        }
    }

    public class RTFDomParagraph : RTFDomElement
    {
        public RTFDomParagraph()
        {
            Format = new DocumentFormatInfo();
        }

        public DocumentFormatInfo Format { get; set; }
    }

    public class RTFDomText : RTFDomElement
    {
        public RTFDomText()
        {
            Format = new DocumentFormatInfo();
        }

        public DocumentFormatInfo Format { get; set; }

        public string Text { get; set; }

        public override string InnerText => Text + base.InnerText;
    }

    public class RTFDomLineBreak : RTFDomElement
    {
        public override string InnerText => "\r\n";
    }
}
