/*
 * Paragraph alignments, which ObjectToRtfHelper.AlignmentToString maps to RTF control words.
 */
namespace SelvaVan.Models
{
    public enum Alignment : short
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Justify = 3
    }
}
