// Small replacement for the outside library RtfDomParser, written from this project's callers
// (007 SelvaVan: html/ParseHtml.cs builds this DOM and writes RTF from it, rtf/RtfToHtml.cs loads RTF
// into it and walks it). Only the members those files use.
namespace RtfDomParser
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;

    /// <summary>
    /// Reads RTF text into an RTFDomDocument: groups, font and colour tables, character format
    /// (\b \i \ul \f \fs \cf \plain), paragraph alignment (\ql \qc \qr \qj \pard), \par, \line,
    /// \tab, escapes (\\ \{ \} \'hh \uN with \ucN) and a few special characters. Destinations that
    /// hold no document text (\*..., stylesheet, info, pictures, headers, ...) are skipped.
    /// </summary>
    internal class RTFReader
    {
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "stylesheet", "info", "pict", "header", "headerl", "headerr", "headerf", "footer", "footerl",
            "footerr", "footerf", "footnote", "fldinst", "object", "listtable", "listoverridetable",
            "rsidtbl", "generator", "xmlnstbl", "latentstyles", "themedata", "colorschememapping",
            "datastore", "filetbl", "revtbl", "annotation", "atnid", "atnauthor", "template", "docvar",
            "userprops", "nonshppict", "shp", "bkmkstart", "bkmkend"
        };

        private readonly RTFDomDocument _document;
        private readonly Stack<State> _stack = new Stack<State>();
        private readonly Dictionary<int, string> _fonts = new Dictionary<int, string>();
        private readonly Dictionary<int, int> _fontCharsets = new Dictionary<int, int>();
        private readonly List<Color?> _colors = new List<Color?>();
        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<byte> _bytes = new List<byte>();
        private readonly StringBuilder _tableName = new StringBuilder();

        private string _rtf;
        private int _pos;
        private State _state = new State();
        private int _codePage = 1252;
        private int _defaultFont = -1;
        private int _skip;
        private int _tableFont;
        private int _red = -1, _green = -1, _blue = -1;
        private int _bytesCodePage;
        private DocumentFormatInfo _textFormat;
        private RTFDomParagraph _paragraph;

        internal RTFReader(RTFDomDocument document)
        {
            _document = document;
        }

        private enum Destination
        {
            Text,
            FontTable,
            ColorTable
        }

        internal void Read(string rtf)
        {
            _rtf = rtf;
            _paragraph = NewParagraph();
            var started = false;
            while (_pos < _rtf.Length)
            {
                var c = _rtf[_pos];
                if (c == '{')
                {
                    FlushBytes();
                    _skip = 0;
                    _stack.Push(_state);
                    _state = _state.Clone();
                    started = true;
                    _pos++;
                }
                else if (c == '}')
                {
                    FlushBytes();
                    _skip = 0;
                    _pos++;
                    if (_stack.Count > 0)
                        _state = _stack.Pop();
                    // Whatever follows the closing brace of the outermost group is not RTF.
                    if (started && _stack.Count == 0)
                        break;
                }
                else if (c == '\\')
                {
                    ReadControl();
                }
                else if (c == '\r' || c == '\n')
                {
                    _pos++;
                }
                else
                {
                    FlushBytes();
                    _pos++;
                    AddChar(c);
                }
            }

            FlushBytes();
            FlushText();
            _document.Elements.Add(_paragraph);
            foreach (var font in _fonts.Values)
            {
                if (_document.FontTable.IndexOf(font) == -1)
                    _document.FontTable.Add(font);
            }
            foreach (var color in _colors)
            {
                if (color.HasValue)
                    _document.ColorTable.Add(color.Value);
            }
        }

        private void ReadControl()
        {
            _pos++;
            if (_pos >= _rtf.Length)
                return;
            var c = _rtf[_pos];
            if (IsLetter(c))
            {
                var start = _pos;
                while (_pos < _rtf.Length && IsLetter(_rtf[_pos]))
                    _pos++;
                var word = _rtf.Substring(start, _pos - start);
                var hasParameter = false;
                var parameter = 0;
                start = _pos;
                if (_pos < _rtf.Length && _rtf[_pos] == '-')
                    _pos++;
                while (_pos < _rtf.Length && char.IsDigit(_rtf[_pos]))
                    _pos++;
                if (_pos > start && !(_pos == start + 1 && _rtf[start] == '-'))
                {
                    hasParameter = true;
                    parameter = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, long.Parse(_rtf.Substring(start, _pos - start))));
                }
                else
                {
                    _pos = start;
                }
                // A space ending a control word belongs to the control word.
                if (_pos < _rtf.Length && _rtf[_pos] == ' ')
                    _pos++;
                FlushBytes();
                ControlWord(word, hasParameter, parameter);
                return;
            }

            _pos++;
            if (c == '\'')
            {
                var hex = _pos + 2 <= _rtf.Length ? _rtf.Substring(_pos, 2) : "";
                int value;
                if (int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out value))
                {
                    _pos += 2;
                    AddByte((byte)value);
                }
                return;
            }

            FlushBytes();
            _skip = 0;
            switch (c)
            {
                case '\\':
                case '{':
                case '}':
                    AddChar(c);
                    break;
                case '~':
                    AddChar('\u00A0');
                    break;
                case '_':
                    AddChar('\u2011');
                    break;
                case '*':
                    SkipGroup();
                    break;
                case '\r':
                case '\n':
                    EndParagraph();
                    break;
            }
        }

        private void ControlWord(string word, bool hasParameter, int parameter)
        {
            _skip = 0;
            var on = !hasParameter || parameter != 0;
            if (SkippedDestinations.Contains(word))
            {
                SkipGroup();
                return;
            }

            switch (word)
            {
                case "ansicpg":
                    _codePage = parameter;
                    break;
                case "deff":
                    _defaultFont = parameter;
                    break;
                case "fonttbl":
                    _state.Destination = Destination.FontTable;
                    break;
                case "colortbl":
                    _state.Destination = Destination.ColorTable;
                    break;
                case "f":
                    if (_state.Destination == Destination.FontTable)
                    {
                        _tableFont = parameter;
                        _tableName.Clear();
                    }
                    else
                    {
                        _state.Font = parameter;
                    }
                    break;
                case "fcharset":
                    if (_state.Destination == Destination.FontTable)
                        _fontCharsets[_tableFont] = parameter;
                    break;
                case "red":
                    _red = parameter;
                    break;
                case "green":
                    _green = parameter;
                    break;
                case "blue":
                    _blue = parameter;
                    break;
                case "fs":
                    _state.FontSize = hasParameter ? parameter / 2f : 12;
                    break;
                case "cf":
                    _state.Color = parameter;
                    break;
                case "b":
                    _state.Bold = on;
                    break;
                case "i":
                    _state.Italic = on;
                    break;
                case "ul":
                case "uld":
                case "uldb":
                case "uldash":
                case "ulth":
                case "ulw":
                case "ulwave":
                    _state.Underline = on;
                    break;
                case "ulnone":
                    _state.Underline = false;
                    break;
                case "plain":
                    _state.Bold = _state.Italic = _state.Underline = false;
                    _state.Font = -1;
                    _state.FontSize = 12;
                    _state.Color = -1;
                    break;
                case "pard":
                case "ql":
                    _state.Align = RTFAlignment.Left;
                    break;
                case "qc":
                    _state.Align = RTFAlignment.Center;
                    break;
                case "qr":
                    _state.Align = RTFAlignment.Right;
                    break;
                case "qj":
                    _state.Align = RTFAlignment.Justify;
                    break;
                case "par":
                    EndParagraph();
                    break;
                case "line":
                    FlushText();
                    _paragraph.Format.Align = _state.Align;
                    _paragraph.Elements.Add(new RTFDomLineBreak { OwnerDocument = _document });
                    break;
                case "tab":
                    AddChar('\t');
                    break;
                case "emdash":
                    AddChar('\u2014');
                    break;
                case "endash":
                    AddChar('\u2013');
                    break;
                case "lquote":
                    AddChar('\u2018');
                    break;
                case "rquote":
                    AddChar('\u2019');
                    break;
                case "ldblquote":
                    AddChar('\u201C');
                    break;
                case "rdblquote":
                    AddChar('\u201D');
                    break;
                case "bullet":
                    AddChar('\u2022');
                    break;
                case "u":
                    AddChar((char)(parameter < 0 ? parameter + 65536 : parameter));
                    // The characters after \uN are the fallback for readers without Unicode.
                    _skip = _state.UnicodeSkip;
                    break;
                case "uc":
                    _state.UnicodeSkip = parameter;
                    break;
                case "bin":
                    _pos = Math.Min(_rtf.Length, _pos + Math.Max(0, parameter));
                    break;
            }
        }

        /// <summary>
        /// Skips the rest of the current group, including its closing brace.
        /// </summary>
        private void SkipGroup()
        {
            var depth = 1;
            while (_pos < _rtf.Length && depth > 0)
            {
                var c = _rtf[_pos++];
                if (c == '\\')
                {
                    var start = _pos;
                    while (_pos < _rtf.Length && IsLetter(_rtf[_pos]))
                        _pos++;
                    if (_pos == start)
                    {
                        _pos++;
                        continue;
                    }
                    var word = _rtf.Substring(start, _pos - start);
                    var numberStart = _pos;
                    while (_pos < _rtf.Length && char.IsDigit(_rtf[_pos]))
                        _pos++;
                    int length;
                    if (word == "bin" && int.TryParse(_rtf.Substring(numberStart, _pos - numberStart), out length))
                    {
                        if (_pos < _rtf.Length && _rtf[_pos] == ' ')
                            _pos++;
                        _pos = Math.Min(_rtf.Length, _pos + length);
                    }
                }
                else if (c == '{')
                {
                    depth++;
                }
                else if (c == '}')
                {
                    depth--;
                }
            }
            if (_stack.Count > 0)
                _state = _stack.Pop();
        }

        private void AddByte(byte value)
        {
            if (_skip > 0)
            {
                _skip--;
                return;
            }
            if (_bytes.Count == 0)
                _bytesCodePage = CurrentCodePage();
            _bytes.Add(value);
        }

        private void FlushBytes()
        {
            if (_bytes.Count == 0)
                return;
            Encoding encoding;
            try
            {
                encoding = Encoding.GetEncoding(_bytesCodePage);
            }
            catch (Exception)
            {
                encoding = Encoding.GetEncoding(1252);
            }
            var text = encoding.GetString(_bytes.ToArray());
            _bytes.Clear();
            foreach (var c in text)
                AddChar(c, false);
        }

        private void AddChar(char c, bool countSkip = true)
        {
            if (countSkip && _skip > 0)
            {
                _skip--;
                return;
            }

            switch (_state.Destination)
            {
                case Destination.FontTable:
                    if (c == ';')
                    {
                        _fonts[_tableFont] = _tableName.ToString().Trim();
                        _tableName.Clear();
                    }
                    else
                    {
                        _tableName.Append(c);
                    }
                    return;
                case Destination.ColorTable:
                    if (c == ';')
                    {
                        _colors.Add(_red < 0 && _green < 0 && _blue < 0
                            ? (Color?)null
                            : Color.FromArgb(Math.Max(0, _red), Math.Max(0, _green), Math.Max(0, _blue)));
                        _red = _green = _blue = -1;
                    }
                    return;
            }

            var format = CurrentFormat();
            if (_text.Length > 0 && !format.SameCharFormat(_textFormat))
                FlushText();
            if (_text.Length == 0)
                _textFormat = format;
            _text.Append(c);
            _paragraph.Format.Align = _state.Align;
        }

        private void FlushText()
        {
            if (_text.Length == 0)
                return;
            _paragraph.Elements.Add(new RTFDomText
            {
                OwnerDocument = _document,
                Format = _textFormat,
                Text = _text.ToString()
            });
            _text.Clear();
        }

        private void EndParagraph()
        {
            FlushText();
            _paragraph.Format.Align = _state.Align;
            _document.Elements.Add(_paragraph);
            _paragraph = NewParagraph();
        }

        private RTFDomParagraph NewParagraph()
        {
            var paragraph = new RTFDomParagraph { OwnerDocument = _document };
            paragraph.Format = CurrentFormat();
            paragraph.Format.Align = _state.Align;
            return paragraph;
        }

        private DocumentFormatInfo CurrentFormat()
        {
            return new DocumentFormatInfo
            {
                Bold = _state.Bold,
                Italic = _state.Italic,
                Underline = _state.Underline,
                FontName = FontName(),
                FontSize = _state.FontSize,
                TextColor = _state.Color >= 0 && _state.Color < _colors.Count && _colors[_state.Color].HasValue
                    ? _colors[_state.Color].Value
                    : Color.Black
            };
        }

        private int CurrentFontNumber()
        {
            return _state.Font >= 0 ? _state.Font : _defaultFont;
        }

        private string FontName()
        {
            string name;
            if (!_fonts.TryGetValue(CurrentFontNumber(), out name) || name.Length == 0)
                return _document.DefaultFontName;
            if (_document.ChangeTimesNewRoman && name.Equals("Times New Roman", StringComparison.OrdinalIgnoreCase))
                return _document.DefaultFontName;
            return name;
        }

        /// <summary>
        /// Code page for \'hh: the charset of the current font (of the font being named inside the
        /// font table), else the document's \ansicpg.
        /// </summary>
        private int CurrentCodePage()
        {
            int charset;
            var font = _state.Destination == Destination.FontTable ? _tableFont : CurrentFontNumber();
            if (!_fontCharsets.TryGetValue(font, out charset))
                return _codePage;
            switch (charset)
            {
                case 77: return 10000;
                case 128: return 932;
                case 129: return 949;
                case 134: return 936;
                case 136: return 950;
                case 161: return 1253;
                case 162: return 1254;
                case 163: return 1258;
                case 177: return 1255;
                case 178: return 1256;
                case 186: return 1257;
                case 204: return 1251;
                case 222: return 874;
                case 238: return 1250;
                default: return _codePage;
            }
        }

        private static bool IsLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        private class State
        {
            public Destination Destination;
            public bool Bold;
            public bool Italic;
            public bool Underline;
            public int Font = -1;
            public float FontSize = 12;
            public int Color = -1;
            public RTFAlignment Align = RTFAlignment.Left;
            public int UnicodeSkip = 1;

            public State Clone()
            {
                return (State)MemberwiseClone();
            }
        }
    }
}
