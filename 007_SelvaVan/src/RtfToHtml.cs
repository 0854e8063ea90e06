/*
 * Public entry points for both directions. Null or empty input returns an empty string right away;
 * any other input goes to rtf.RtfToHtml.ToHtml or ParseHtml.ParseHtmlData.
 */
namespace SelvaVan
{
    using RtfDomParser;

    using rtf;

    public static class RtfToHtml
    {
        public static string ToHtml(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return "";

            return SelvaVan.rtf.RtfToHtml.ToHtml(rtf);
        }

        public static string ToRtf(string html)
        {
            if (string.IsNullOrEmpty(html))
                return "";

            return SelvaVan.html.ParseHtml.ParseHtmlData(html);
        }
    }
}
