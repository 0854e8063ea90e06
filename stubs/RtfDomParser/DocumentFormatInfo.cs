// Small replacement for the outside library RtfDomParser, written from this project's callers
// (007 SelvaVan: html/ParseHtml.cs builds this DOM and writes RTF from it, rtf/RtfToHtml.cs loads RTF
// into it and walks it). Only the members those files use.
namespace RtfDomParser
{
    using System.Drawing;

    /// <summary>
    /// Character and paragraph format of a DOM element. LoadRTFText fills FontSize in points (\fs24
    /// gives 12); a new object starts at 24, the RTF default size in the half points that
    /// ParseHtml uses for the DOM it builds and writes as \fs.
    /// </summary>
    public class DocumentFormatInfo
    {
        private Font _font;

        public DocumentFormatInfo()
        {
            FontName = "Arial";
            FontSize = 24;
            TextColor = Color.Black;
            Align = RTFAlignment.Left;
        }

        /// <summary>
        /// Setting a font takes over its name; size and style stay as set on this object.
        /// </summary>
        public Font Font
        {
            get => _font;
            set
            {
                _font = value;
                if (value != null)
                    FontName = value.Name;
            }
        }

        public string FontName { get; set; }

        public float FontSize { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public Color TextColor { get; set; }

        public RTFAlignment Align { get; set; }

        internal DocumentFormatInfo Clone()
        {
            return (DocumentFormatInfo)MemberwiseClone();
        }

        internal bool SameCharFormat(DocumentFormatInfo other)
        {
            return other != null && Bold == other.Bold && Italic == other.Italic && Underline == other.Underline
                   && FontSize == other.FontSize && FontName == other.FontName
                   && TextColor.ToArgb() == other.TextColor.ToArgb();
        }
    }
}
