/*
 * Holds a built-in XML document listing one server entry, with id, name, net.tcp URL, and empty
 * identity and settings attributes, usable as default configuration.
 */
using System.Web;
using System.Xml.Serialization;
using System.Net.Http;

using log4net;


namespace WebAppELS
{
    public static class rcoconfig
    {
        public const string defaultconfig = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
            "<rcoservers>\r\n" +
            "  <server id=\"1\" name=\"Lokal\" url=\"net.tcp://localhost:8090/RcardServices/RcardService\" identity=\"\" settings=\"\"/>\r\n" +
            "</rcoservers>";
    }
}
