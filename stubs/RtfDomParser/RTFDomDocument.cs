// Small replacement for the outside library RtfDomParser, written from this project's callers
// (007 SelvaVan: html/ParseHtml.cs builds this DOM and writes RTF from it, rtf/RtfToHtml.cs loads RTF
// into it and walks it). Only the members those files use.
namespace RtfDomParser
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Root of the DOM. After LoadRTFText its Elements are the document's paragraphs (the text after
    /// the last \par, possibly empty, is the last one), each holding text runs and line breaks.
    /// </summary>
    public class RTFDomDocument : RTFDomElement
    {
        public RTFDomDocument()
        {
            OwnerDocument = this;
            FontTable = new RTFFontTable();
            ColorTable = new List<Color>();
            DefaultFontName = "Arial";
            ChangeTimesNewRoman = true;
        }

        public RTFFontTable FontTable { get; }

        public List<Color> ColorTable { get; }

        /// <summary>
        /// Font of text whose font the RTF does not name in its font table.
        /// </summary>
        public string DefaultFontName { get; set; }

        /// <summary>
        /// When true, text in "Times New Roman" is read as DefaultFontName.
        /// </summary>
        public bool ChangeTimesNewRoman { get; set; }

        public void LoadRTFText(string text)
        {
            Elements.Clear();
            FontTable.Clear();
            ColorTable.Clear();
            new RTFReader(this).Read(text ?? "");
        }
    }

    public class RTFFont
    {
        public RTFFont(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Font names in table order, found case-insensitively.
    /// </summary>
    public class RTFFontTable
    {
        private readonly List<RTFFont> _fonts = new List<RTFFont>();

        public int Count => _fonts.Count;

        public RTFFont this[int index] => _fonts[index];

        public int IndexOf(string name)
        {
            return _fonts.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void Add(string name)
        {
            _fonts.Add(new RTFFont(name));
        }

        internal void Clear()
        {
            _fonts.Clear();
        }
    }
}
