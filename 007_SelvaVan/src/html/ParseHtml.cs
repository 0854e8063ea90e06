/*
 * Converts HTML to an RTF string by way of an RtfDomParser document. ParseHtmlData turns each p
 * element into an RTFDomParagraph, and HtmlToRtfDom recurses through the inline tags so that each
 * run inherits its parent's format and then overrides parts of it. The owner document is then set
 * on every element, because the font and color table builders and the writer look up indexes
 * through it. ConvertRtfDomToRtf walks the tree with one CurrentValues object and writes a control
 * word only when a format value changes. ParseHtmlData wraps that body in the RTF header with the
 * font and color tables.
 */
namespace SelvaVan.html
{
    using System;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using HtmlAgilityPack;
    using RtfDomParser;
    using rtf;

    internal static class ParseHtml
    {
        internal static string ParseHtmlData(string html)
        {
            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            htmlDoc.LoadHtml(html);
            // //p finds p elements at any depth, in document order; when there are none
            // SelectNodes returns null, and the output holds only the header with no paragraphs.
            var pNodes = htmlDoc.DocumentNode.SelectNodes("//p");
            var document = new RTFDomDocument();

            if (pNodes != null)
            {
                foreach (var curr in pNodes)
                {
                    document.Elements.Add(MakeDomParagraph(curr));
                }
            }

            // Must run before the two table builders and the writer, because all three reach
            // FontTable and ColorTable through each element's OwnerDocument.
            SetOwnerDocument(document, document.Elements);
            CreateColorTable(document.Elements);
            CreateFontTable(document.Elements);
            var rtf = ConvertRtfDomToRtf(document);

            var result = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1053\\deflangfe1053";

            if (document.FontTable.Count > 0)
            {
                result += "{\\fonttbl";
                // Font i is written as \fi, which is the same index RtfDomToRtf takes from
                // FontTable.IndexOf, so \f1 selects the second font collected.
                for (var i = 0; i < document.FontTable.Count; i++)
                {
                    var fontData = "{\\f" + i + "\\fcharset0 " +
                                   document.FontTable[i].Name + ";}";
                    result += fontData;
                }

                result += "}\r\n";
            }

            if (document.ColorTable.Count > 0)
            {
                // The empty entry right after \colortbl is color 0, the reader's default, so
                // ColorTable[0] becomes \cf1; this is why RtfDomToRtf adds one to the index.
                result += "{\\colortbl ;";
                for (var i = 0; i < document.ColorTable.Count; i++)
                {
                    var colorData = "\\red" + document.ColorTable[i].R +
                                    "\\green" + document.ColorTable[i].G +
                                    "\\blue" + document.ColorTable[i].B +
                                    ";";
                    result += colorData;
                }

                result += "}\r\n";
            }

            // \sa200 puts 200 twips of space after each paragraph and \sl276\slmult1 sets line
            // spacing to 276/240 = 1.15 lines; the body from ConvertRtfDomToRtf follows straight
            // after.
            result += "\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang29" + rtf;

            result += "}\r\n";
            return result;
        }

        /// <summary>
        /// Walks depth-first, so nested text runs get the document as well as the top-level
        /// paragraphs.
        /// </summary>
        private static void SetOwnerDocument(RTFDomDocument document, RTFDomElementList elements)
        {
            foreach (RTFDomElement currentElement in elements)
            {
                currentElement.OwnerDocument = document;
                SetOwnerDocument(document, currentElement.Elements);
            }
        }

        /// <summary>
        /// Returns null for any element but p (matched case-insensitively); ParseHtmlData passes
        /// only nodes that //p selected.
        /// </summary>
        private static RTFDomParagraph MakeDomParagraph(HtmlNode htmlNode)
        {
            if (htmlNode.Name.Equals("p", StringComparison.OrdinalIgnoreCase) == false)
                return null;

            var p = new RTFDomParagraph();

            var textAlign = GetStyle(htmlNode.GetAttributeValue("style", ""), "text-align");
            if (textAlign.Length > 0)
            {
                // Only these four lowercase keywords are recognized; any other value, such as
                // "Center", "start" or "center " with a trailing space from GetStyle, leaves the
                // paragraph's default alignment.
                switch (textAlign)
                {
                    case "left":
                        p.Format.Align = RTFAlignment.Left;
                        break;

                    case "center":
                        p.Format.Align = RTFAlignment.Center;
                        break;

                    case "right":
                        p.Format.Align = RTFAlignment.Right;
                        break;

                    case "justify":
                        p.Format.Align = RTFAlignment.Justify;
                        break;
                }
            }
            // The paragraph's format serves as the parent format for its direct children.
            HtmlToRtfDom(p, htmlNode);
            return p;
        }

        /// <summary>
        /// Adds one RTFDomText (or one line break) for each recognized child node and recurses into
        /// it, so nested span, strong and em tags produce nested RTFDomText elements whose formats
        /// build up down the tree.
        /// </summary>
        private static void HtmlToRtfDom(RTFDomElement element, HtmlNode htmlNode)
        {
            foreach (var curr in htmlNode.ChildNodes)
            {
                // Any other tag, such as a, u or div, is skipped along with everything inside it,
                // including its text.
                if (curr.Name == "span" || curr.Name == "strong" || curr.Name == "em" || curr.Name == "#text" ||
                    curr.Name == "p" || curr.Name == "br")
                {
                    var textElement = new RTFDomText();
                    DocumentFormatInfo format;
                    // element is the paragraph on the first level and an RTFDomText on deeper
                    // levels, because the recursion below passes textElement; its format supplies
                    // the inherited values.
                    if (element is RTFDomParagraph)
                    {
                        format = (element as RTFDomParagraph).Format;
                    }
                    else
                    {
                        format = (element as RTFDomText).Format;
                    }

                    var fontName = GetStyle(curr.GetAttributeValue("style", ""), "font-family");
                    // GetStyle stops at the first comma, so "'Times New Roman', serif" yields
                    // "'Times New Roman'", and the quotes are stripped here.
                    fontName = fontName.Replace("'", "");
                    if (fontName.Length > 0)
                    {
                        // A family that isn't installed falls back to Arial; when a family is
                        // found, its installed spelling replaces the one from the style, and if
                        // several match, the last one wins.
                        var realFont = "Arial";
                        var installedFonts = new InstalledFontCollection();
                        foreach (var item in installedFonts.Families)
                        {
                            if (item.Name.Equals(fontName, StringComparison.OrdinalIgnoreCase))
                            {
                                realFont = item.Name;
                            }
                        }

                        // The size given to Font does not decide the result, because FontSize is
                        // assigned explicitly on every path below.
                        textElement.Format.Font = new Font(new FontFamily(realFont), format.FontSize * 2);
                    }
                    else
                    {
                        // Without font-family, the parent's font name is kept.
                        textElement.Format.Font = new Font(new FontFamily(format.FontName), format.FontSize * 2);
                    }

                    var color = GetStyle(curr.GetAttributeValue("style", ""), "color");
                    // The lookbehind in GetStyle stops a background-color declaration from being
                    // read as color; without a color the parent's color is inherited.
                    textElement.Format.TextColor = color.Length > 0 ? ParseColor(color) : format.TextColor;

                    var textDecoration = GetStyle(curr.GetAttributeValue("style", ""), "text-decoration");
                    // Underline turns on for any text-decoration value, whatever it says, and
                    // stays on once a parent has it, since nothing below turns it off.
                    textElement.Format.Underline = textDecoration.Length > 0 || format.Underline;

                    var fontSize = GetStyle(curr.GetAttributeValue("style", ""), "font-size");

                    // RTF sizes are half points. Examples: "12pt" gives 24; "16px" gives
                    // 16*72/96*2 = 24; a bare "11" is taken as points and gives 22. Any other value
                    // (em, rem, %, a keyword) keeps the parent's size.
                    if (fontSize.Length > 0)
                    {
                        if (fontSize.EndsWith("pt", StringComparison.OrdinalIgnoreCase))
                        {
                            // float.Parse with default styles here means a non-numeric value such
                            // as "abcpt" throws FormatException; "10.5pt" gives 21.
                            textElement.Format.FontSize = float.Parse(fontSize.Substring(0, fontSize.Length - 2), CultureInfo.InvariantCulture) * 2;
                        }
                        else if (fontSize.EndsWith("px", StringComparison.OrdinalIgnoreCase))
                        {
                            // AllowDecimalPoint alone accepts only digits and a point, so a sign
                            // or exponent throws; "13px" gives 13*72/96*2 = 19.5 before rounding.
                            textElement.Format.FontSize = float.Parse(fontSize.Substring(0, fontSize.Length - 2), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture) * 72 / 96 * 2;
                            // Math.Round rounds halves to the even number, so 19.5 becomes 20 and
                            // 18.5 would become 18.
                            textElement.Format.FontSize = (float)Math.Round(textElement.Format.FontSize);
                        }
                        else
                        {
                            textElement.Format.FontSize = float.TryParse(fontSize, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var points) ? points * 2 : format.FontSize;
                        }
                    }
                    else
                    {
                        textElement.Format.FontSize = format.FontSize;
                    }

                    // Bold and italic come from the tag name or from the parent, so a strong
                    // inside an em is both, and no nested tag can turn either one off.
                    textElement.Format.Bold = curr.Name.Equals("strong", StringComparison.OrdinalIgnoreCase) || format.Bold;
                    textElement.Format.Italic = curr.Name.Equals("em", StringComparison.OrdinalIgnoreCase) || format.Italic;

                    // Only #text nodes carry text; element nodes still add a run, with null Text,
                    // that carries the format to their children, and text made only of CR, LF and
                    // tabs filters to empty and adds nothing.
                    if (ObjectToRtfHelper.FilterText(curr.InnerText).Length > 0 && curr.Name.Equals("#text", StringComparison.OrdinalIgnoreCase))
                    {
                        textElement.Text = ObjectToRtfHelper.FilterText(curr.InnerText);
                    }
                    if (curr.Name.Equals("br", StringComparison.OrdinalIgnoreCase))
                    {
                        // A br adds a line break in place of its run; the run that is not added is
                        // still passed to the recursion below, where an empty br has nothing to
                        // visit.
                        element.Elements.Add(new RTFDomLineBreak());
                    }
                    else
                    {
                        element.Elements.Add(textElement);
                    }

                    // Recursing with textElement as the parent is what makes its format the
                    // inherited one for nested tags.
                    HtmlToRtfDom(textElement, curr);
                }
            }
        }

        /// <summary>
        /// Returns the value of the first matching declaration as written, including any spaces
        /// before the semicolon (for example "color: red ;" gives "red "), or an empty string when
        /// the style is empty or lacks the property.
        /// </summary>
        private static string GetStyle(string source, string property)
        {
            if (string.IsNullOrEmpty(source))
                return "";

            // The property name must start a declaration, so "color" does not match inside
            // "background-color"; the value stops at a comma, semicolon or pipe outside parentheses.
            var re = new Regex(@"(?<![\w-])" + property + @":\s?(?<value>(?:\([^)]*\)|[^,||;])*)");
            var m = re.Match(source);
            if (m.Groups["value"].Success == false)
                return "";
            return m.Groups["value"].Value;
        }

        /// <summary>
        /// rgb(...) and rgba(...) take the first three numbers, each capped at 255, and ignore
        /// alpha, so "rgba(300, 10, 0, 0.5)" gives 255,10,0 at full opacity; any other value, such
        /// as "#ff0000" or "red", goes to ColorTranslator.FromHtml.
        /// </summary>
        private static Color ParseColor(string value)
        {
            var m = Regex.Match(value, @"^\s*rgba?\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)", RegexOptions.IgnoreCase);
            if (m.Success == false)
                return ColorTranslator.FromHtml(value);
            return Color.FromArgb(
                Math.Min(255, int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)),
                Math.Min(255, int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)),
                Math.Min(255, int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// currentValues lasts across all paragraphs, so formatting is written only where it
        /// differs from the previous run, even across \par. FontSize -1 forces \fs on the first
        /// run, while Arial and black count as already set, so they produce no \f or \cf until
        /// another font or color has been written.
        /// </summary>
        private static string ConvertRtfDomToRtf(RTFDomDocument document)
        {
            var stringRtf = new StringBuilder();

            var currentValues = new CurrentValues()
            {
                FontColor = Color.Black,
                FontSize = -1,
                Font = "Arial",
                RtfAlignment = RTFAlignment.Left
            };

            // The cast holds because ParseHtmlData fills Elements only with paragraphs from
            // MakeDomParagraph.
            foreach (RTFDomParagraph paragraph in document.Elements)
            {
                if (paragraph.Format.Align != currentValues.RtfAlignment)
                {
                    // The cast maps RTFAlignment to Alignment by underlying numeric value.
                    stringRtf.Append(ObjectToRtfHelper.AlignmentToString((Models.Alignment)paragraph.Format.Align));
                    currentValues.RtfAlignment = paragraph.Format.Align;
                    currentValues.EscapeAdded = true;
                }

                var textBuilder = new StringBuilder();
                RtfDomToRtf(paragraph.Elements, textBuilder, currentValues);
                // \par ends the paragraph; the CRLF only makes the output readable, since RTF
                // readers ignore raw line breaks.
                stringRtf.Append(textBuilder + @"\par" + "\r\n");
            }

            return stringRtf.ToString();
        }

        private static void RtfDomToRtf(RTFDomElementList domElementList, StringBuilder sbRtf,
                                            CurrentValues currentValues)
        {
            foreach (RTFDomElement element in domElementList)
            {
                var current = element as RTFDomText;
                if (current == null)
                {
                    // Any element here that isn't RTFDomText is a line break from HtmlToRtfDom;
                    // the trailing space ends the control word.
                    sbRtf.Append("\\line ");
                    continue;
                }

                if (current.Format.Bold && currentValues.IsBold == false)
                {
                    sbRtf.Append("\\b");
                    currentValues.IsBold = true;
                    currentValues.EscapeAdded = true;
                }
                else if (!current.Format.Bold && currentValues.IsBold)
                {
                    sbRtf.Append("\\b0");
                    currentValues.IsBold = false;
                    currentValues.EscapeAdded = true;
                }

                if (current.Format.Italic && currentValues.IsItalic == false)
                {
                    sbRtf.Append("\\i");
                    currentValues.IsItalic = true;
                    currentValues.EscapeAdded = true;
                }
                else if (!current.Format.Italic && currentValues.IsItalic)
                {
                    sbRtf.Append("\\i0");
                    currentValues.IsItalic = false;
                    currentValues.EscapeAdded = true;
                }
                if (current.Format.Underline && currentValues.IsUnderline == false)
                {
                    sbRtf.Append("\\ul");
                    currentValues.IsUnderline = true;
                    currentValues.EscapeAdded = true;
                }
                else if (!current.Format.Underline && currentValues.IsUnderline)
                {
                    sbRtf.Append("\\ulnone");
                    currentValues.IsUnderline = false;
                    currentValues.EscapeAdded = true;
                }

                if (current.Format.FontName.Equals(currentValues.Font, StringComparison.OrdinalIgnoreCase) == false)
                {
                    // The \f number is the font's position in FontTable, which matches the order
                    // of the header's font table.
                    sbRtf.Append(@"\f" + current.OwnerDocument.FontTable.IndexOf(current.Format.FontName));
                    currentValues.Font = current.Format.FontName;
                    currentValues.EscapeAdded = true;
                }

                if (current.Format.FontSize != currentValues.FontSize)
                {
                    sbRtf.Append(@"\fs" + current.Format.FontSize);
                    currentValues.FontSize = current.Format.FontSize;
                    currentValues.EscapeAdded = true;
                }

                if (current.Format.TextColor != currentValues.FontColor)
                {
                    // The added one accounts for the empty first color table entry, so
                    // ColorTable[0] is written as \cf1.
                    sbRtf.Append(@"\cf" + (current.OwnerDocument.ColorTable.IndexOf(current.Format.TextColor) + 1));
                    currentValues.FontColor = current.Format.TextColor;
                    currentValues.EscapeAdded = true;
                }

                // A space ends the pending control word so that text can't merge with it; for
                // example, a bold run "old" is written as "\b old" and not as "\bold".
                if (currentValues.EscapeAdded && current.InnerText != null)
                {
                    currentValues.EscapeAdded = false;
                    sbRtf.Append(" ");
                }

                if (current.Text != null)
                {
                    sbRtf.Append(current.Text);
                }
                // Children are written right after their parent's text, with the state the parent
                // left behind.
                RtfDomToRtf(current.Elements, sbRtf, currentValues);
            }
        }

        /// <summary>
        /// Collects each distinct FontName in first-seen, depth-first order, paragraphs included;
        /// other element types are skipped along with what they contain, and OwnerDocument must
        /// already be set.
        /// </summary>
        internal static void CreateFontTable(RTFDomElementList elementList)
        {
            foreach (RTFDomElement currentElement in elementList)
            {
                string currentFont;
                if (currentElement is RTFDomParagraph)
                {
                    currentFont = (currentElement as RTFDomParagraph).Format.FontName;
                }
                else if (currentElement is RTFDomText)
                {
                    currentFont = (currentElement as RTFDomText).Format.FontName;
                }
                else
                {
                    continue;
                }
                if (currentElement.OwnerDocument.FontTable.IndexOf(currentFont) == -1)
                    currentElement.OwnerDocument.FontTable.Add(currentFont);
                CreateFontTable(currentElement.Elements);
            }
        }

        /// <summary>
        /// The same walk as CreateFontTable, for text colors; the first distinct color becomes
        /// ColorTable[0] and is written as \cf1.
        /// </summary>
        internal static void CreateColorTable(RTFDomElementList elementList)
        {
            foreach (RTFDomElement currentElement in elementList)
            {
                Color currentColor;
                if (currentElement is RTFDomParagraph)
                {
                    currentColor = (currentElement as RTFDomParagraph).Format.TextColor;
                }
                else if (currentElement is RTFDomText)
                {
                    currentColor = (currentElement as RTFDomText).Format.TextColor;
                }
                else
                {
                    continue;
                }
                if (currentElement.OwnerDocument.ColorTable.IndexOf(currentColor) == -1)
                    currentElement.OwnerDocument.ColorTable.Add(currentColor);
                CreateColorTable(currentElement.Elements);
            }
        }
    }

    /// <summary>
    /// The format last written to the RTF output; EscapeAdded means a control word was written and
    /// still needs a delimiter space before any text.
    /// </summary>
    internal class CurrentValues
    {
        public bool IsBold { get; set; }

        public bool IsItalic { get; set; }

        public bool IsUnderline { get; set; }

        public string Font { get; set; }

        public Color FontColor { get; set; }

        public float FontSize { get; set; }

        public bool EscapeAdded { get; set; }

        public RTFAlignment RtfAlignment { get; set; }
    }
}
