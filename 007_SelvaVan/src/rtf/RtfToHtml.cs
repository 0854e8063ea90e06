/*
 * Parses RTF with RtfDomParser and rebuilds each paragraph as an HtmlTag p element, with one
 * nested tag chain per text run. Styles are written only where a run differs from what the code
 * compares against: left alignment, Arial, black and no underline; font size is written whenever
 * it is positive. Bold and italic become strong and em elements rather than styles, and each run's
 * text goes on the innermost tag of its chain. The paragraphs are then joined through
 * ToPrettyString.
 */
namespace SelvaVan.rtf
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using HtmlTags;
    using SelvaVan.Models;
    using RtfDomParser;

    public static class RtfToHtml
    {
        internal static string ToHtml(string rtf)
        {
            var doc = new RtfDomParser.RTFDomDocument();
            doc.ChangeTimesNewRoman = false;

            doc.LoadRTFText(rtf);

            if (doc.Elements == null)
                return "";

            // This is the name that runs are compared against below, so runs in Arial get no
            // font-family style.
            doc.DefaultFontName = "Arial";

            var paragraphNodes = new List<HtmlTag>();
            RTFDomElement lastParagraph = doc.Elements.LastElement;
            foreach (RTFDomParagraph p in doc.Elements)
            {
                // Only the final paragraph is checked; if its text is empty or just CRLF the loop
                // ends there, which drops a trailing empty paragraph.
                if (object.Equals(p, lastParagraph))
                {
                    if (p.InnerText.Equals("\r\n"))
                        break;
                    if (p.InnerText.Length == 0)
                        break;
                }

                var node = new HtmlTag("p");
                if (p.Format.Align != RTFAlignment.Left)
                {
                    // Uses the enum name in lowercase, so Center becomes "center", the same
                    // keyword that ParseHtml's text-align switch reads.
                    node = node.Style("text-align", p.Format.Align.ToString().ToLower());
                }

                for (int i = 0; i < p.Elements.Count; i++)
                {
                    // Line breaks and other non-text elements are skipped and produce no output.
                    var rdt = p.Elements[i] as RTFDomText;
                    if (rdt == null)
                        continue;

                    // Becomes the outer tag of this run: a span when any style is needed,
                    // otherwise strong, otherwise em, otherwise a plain span.
                    HtmlTag currentNode = null;

                    if (rdt.Format.Underline)
                    {
                        if (currentNode == null)
                        {
                            currentNode = new HtmlTag("span");
                        }
                        currentNode = currentNode.Style("text-decoration", "underline");
                    }
                    if (rdt.Format.FontSize > 0)
                    {
                        if (currentNode == null)
                        {
                            currentNode = new HtmlTag("span");
                        }
                        // Invariant culture keeps 10.5 as "10.5pt" rather than "10,5pt" on
                        // comma-decimal systems.
                        currentNode = currentNode.Style("font-size", rdt.Format.FontSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt");
                    }
                    if (rdt.Format.FontName != doc.DefaultFontName)
                    {
                        if (currentNode == null)
                        {
                            currentNode = new HtmlTag("span");
                        }
                        currentNode = currentNode.Style("font-family", rdt.Format.FontName);
                    }
                    // HexConverter writes uppercase hex without alpha, so only pure black
                    // (#000000) skips the color style.
                    if (HexConverter(rdt.Format.TextColor) != "#000000")
                    {
                        if (currentNode == null)
                        {
                            currentNode = new HtmlTag("span");
                        }
                        currentNode = currentNode.Style("color", HexConverter(rdt.Format.TextColor));
                    }

                    if (rdt.Format.Bold)
                    {
                        if (currentNode == null)
                        {
                            currentNode = new HtmlTag("strong");
                        }
                        else
                        {
                            // With a styled span already in place, strong becomes its child
                            // instead of the outer tag.
                            var strongNode = new HtmlTag("strong");
                            currentNode.Children.Add(strongNode);
                        }
                    }
                    // If both bold and italic apply, em is nested inside strong, not strong inside em.
                    if (rdt.Format.Italic)
                    {
                        if (currentNode == null)
                        {
                            currentNode = new HtmlTag("em");
                        }
                        else
                        {
                            // em goes under the last child (the strong, if there is one) or under
                            // the span itself, so a span with strong gives span > strong > em.
                            var emNode = new HtmlTag("em");
                            (currentNode.Children.Count > 0 ? currentNode.Children.Last() : currentNode).Children.Add(emNode);
                        }
                    }

                    if (currentNode == null)
                    {
                        currentNode = new HtmlTag("span");
                        currentNode = currentNode.Text(rdt.Text);
                        node.Children.Add(currentNode);
                    }
                    else
                    {
                        //find the last child and make it the text
                        if (currentNode.Children.Count == 0)
                        {
                            // With no children, the outer tag holds the text itself, as with a
                            // bold-only strong or a styled span.
                            currentNode = currentNode.Text(rdt.Text);
                        }
                        else
                        {
                            // Text goes on the deepest tag: with span > strong > em, lastNode is
                            // strong, which holds the em, so the text lands on em; with strong >
                            // em, lastNode is the em itself.
                            var lastNode = currentNode.Children.Last();
                            (lastNode.Children.Count > 0 ? lastNode.Children.Last() : lastNode).Text(rdt.Text);
                            currentNode.Children[currentNode.Children.Count - 1] = lastNode;
                        }
                        node.Children.Add(currentNode);
                    }
                }
                paragraphNodes.Add(node);
            }

            var html = "";
            // Paragraphs are joined with no separator beyond what ToPrettyString adds.
            foreach (var item in paragraphNodes)
            {
                html += item.ToPrettyString();
            }

            return html;
        }

        /// <summary>
        /// Drops alpha and writes uppercase hex; for example 255,0,0 gives "#FF0000".
        /// </summary>
        private static string HexConverter(Color c)
        {
            return "#" + c.R.ToString("X2") +
                         c.G.ToString("X2") +
                         c.B.ToString("X2");
        }
    }
}
