/*
 * Tests RtfToHtml in both directions. ToHtml turns RTF into one <p> per paragraph, with each text
 * run wrapped in a span that carries its underline, size, colour and font. ToRtf turns such HTML
 * back into RTF that ToHtml reads to the same HTML. The cases cover the main character and
 * paragraph controls, escapes, round trips, CSS details and empty input.
 */
namespace SelvaVan.Tests
{
    using System.Drawing.Text;
    using Xunit;

    /// <summary>
    /// Every expected string is built exactly, so any change to span style order or separators in
    /// ToHtml fails these tests.
    /// </summary>
    public class RtfToHtmlTests
    {
        // Header as a word processor writes it: font and colour table, a skipped destination, \uc1.
        private const string Head = @"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss\fcharset0 Arial;}{\f1\fmodern\fcharset0 Courier New;}}" +
                                    @"{\colortbl ;\red255\green0\blue0;}{\*\generator Riched20 10.0.19041}\viewkind4\uc1\pard\f0\fs24\lang1053 ";

        /// <summary>
        /// The span every run gets from Head: \fs24 counts half points, so 24 / 2 = 12pt.
        /// </summary>
        private const string Span = "<span style=\"font-size:12pt\">";

        [Theory]
        [InlineData(@"\b Bold\b0", "<p>" + Span + "<strong>Bold</strong></span></p>")]
        [InlineData(@"\i Slanted\i0", "<p>" + Span + "<em>Slanted</em></span></p>")]
        [InlineData(@"\ul Under\ulnone", "<p><span style=\"text-decoration:underline;font-size:12pt\">Under</span></p>")]
        [InlineData(@"\cf1 Red\cf0", "<p><span style=\"font-size:12pt;color:#FF0000\">Red</span></p>")]
        [InlineData(@"\fs36 Big", "<p><span style=\"font-size:18pt\">Big</span></p>")]
        [InlineData(@"\qc Mid", "<p style=\"text-align:center\">" + Span + "Mid</span></p>")]
        [InlineData(@"\f1 caf\'e9 \u8364? a<b \{x\}", "<p><span style=\"font-size:12pt;font-family:Courier New\">café € a&lt;b {x}</span></p>")]
        [InlineData(@"one\line two\par\qr three", "<p>" + Span + "one</span>" + Span + "two</span></p>\r\n<p style=\"text-align:right\">" + Span + "three</span></p>")]
        public void ToHtml_FormattedRtf_GivesMatchingHtml(string body, string html)
        {
            // The trailing \par leaves an empty last paragraph that yields no <p>. Paragraphs are
            // joined, and the output ended, with CRLF.
            Assert.Equal(html + "\r\n", RtfToHtml.ToHtml(Head + body + "\\par\r\n}\r\n"));
        }

        [Fact]
        public void ToRtf_OfConvertedHtml_ConvertsBackToSameHtml()
        {
            // ToRtf keeps a font only when it is installed, so the text uses an installed one.
            var font = new InstalledFontCollection().Families[0].Name;
            // \fs28 gives 14pt and \fs21 gives 10.5pt. The table colour 0,128,255 is expected as
            // #0080FF.
            var rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 " + font + @";}}{\colortbl ;\red0\green128\blue255;}" +
                      @"\pard\qc\f0\fs28 Title\par\pard\b Bold\b0  \i it\i0  \ul un\ulnone  \cf1 blue\cf0  10.5\fs21 pt caf\'e9 \u8364?\par}";
            var html = RtfToHtml.ToHtml(rtf);
            Assert.Contains("<p style=\"text-align:center\">", html);
            Assert.Contains("<strong>Bold</strong>", html);
            Assert.Contains("color:#0080FF", html);

            var back = RtfToHtml.ToRtf(html);

            Assert.StartsWith(@"{\rtf1\ansi", back);
            // The HTML that ToRtf produced must read back identically, down to the last style and
            // separator.
            Assert.Equal(html, RtfToHtml.ToHtml(back));
        }

        [Fact]
        public void ToRtf_TakesTheTextColourInRgbNotationNotTheBackgroundColour()
        {
            // background-color comes first and also contains "color". Only the text colour, given
            // in rgb() form, may end up as #FF0000.
            var html = RtfToHtml.ToRtf("<p><span style=\"background-color:#00FF00;color:rgb(255, 0, 0)\">Red</span></p>");

            Assert.Contains("color:#FF0000", RtfToHtml.ToHtml(html));
        }

        [Fact]
        public void ToRtf_KeepsTextWhoseFontSizeIsRelative()
        {
            // An em size has no point value here; the test only requires that the text itself is
            // kept.
            var rtf = RtfToHtml.ToRtf("<p><span style=\"font-size:1.5em\">Stor</span></p>");

            Assert.Contains(">Stor<", RtfToHtml.ToHtml(rtf));
        }

        [Fact]
        public void EmptyInput_GivesEmptyString()
        {
            Assert.Equal("", RtfToHtml.ToHtml(""));
            Assert.Equal("", RtfToHtml.ToRtf(null));
            // RTF holding just a line break and no text also gives an empty string, not an empty
            // paragraph.
            Assert.Equal("", RtfToHtml.ToHtml(@"{\rtf1\ansi\line}"));
        }
    }
}
