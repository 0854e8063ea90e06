/*
 * A tree node that holds optional text formatting (decoration, font, colors, alignment), its text
 * and child nodes; the constructor gives a new node an empty Child list rather than null.
 */
namespace SelvaVan.Models
{
    using System.Collections.Generic;

    public class DataNode
    {
        public DataNode()
        {
            Child = new List<DataNode>();
        }

        public TextDecoration? TextDecoration { get; set; }

        public string FontName { get; set; }

        public int? FontSize { get; set; }

        public string FontColor { get; set; }

        public string BackColor { get; set; }

        public string Text { get; set; }

        public Alignment? Alignment { get; set; }

        public List<DataNode> Child { get; set; }
    }
}
