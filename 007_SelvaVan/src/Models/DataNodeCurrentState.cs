/*
 * Holds the same formatting fields as DataNode and also tracks, in EscapeAdded, whether a
 * formatting value was set after the last Text assignment. Setting decoration, font size, font
 * color, back color or alignment turns the flag on, and setting Text turns it off. FontName and
 * Child are plain properties and leave the flag alone.
 */
namespace SelvaVan.Models
{
    using System.Collections.Generic;

    public class DataNodeCurrentState
    {
        private Alignment? _alignment;
        private string _backColor;
        private string _fontColor;
        private int? _fontSize;
        private string _text;

        private TextDecoration? _textDecoration;

        public DataNodeCurrentState()
        {
            Child = new List<DataNode>();
        }

        public TextDecoration? TextDecoration
        {
            get => _textDecoration;
            set
            {
                EscapeAdded = true;
                _textDecoration = value;
            }
        }

        public string FontName { get; set; }

        public int? FontSize
        {
            get => _fontSize;
            set
            {
                EscapeAdded = true;
                _fontSize = value;
            }
        }

        public string FontColor
        {
            get => _fontColor;
            set
            {
                EscapeAdded = true;
                _fontColor = value;
            }
        }

        public string BackColor
        {
            get => _backColor;
            set
            {
                EscapeAdded = true;
                _backColor = value;
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                EscapeAdded = false;
                _text = value;
            }
        }

        public Alignment? Alignment
        {
            get => _alignment;
            set
            {
                EscapeAdded = true;
                _alignment = value;
            }
        }

        public List<DataNode> Child { get; set; }

        /// <summary>
        /// Reflects only the latest setter call; for example, setting FontSize and then Text leaves
        /// it false, while setting Text and then Alignment leaves it true.
        /// </summary>
        public bool EscapeAdded { get; set; }
    }
}
