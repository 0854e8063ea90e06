// Small replacement for the outside library RtfDomParser, written from this project's callers
// (007 SelvaVan: html/ParseHtml.cs builds this DOM and writes RTF from it, rtf/RtfToHtml.cs loads RTF
// into it and walks it). Only the members those files use.
namespace RtfDomParser
{
    /// <summary>
    /// Paragraph alignment; the values match SelvaVan.Models.Alignment, which the callers cast to.
    /// </summary>
    public enum RTFAlignment : short
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Justify = 3
    }
}
