/*
 * Carries server information as one string.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class ServerInfo : BusinessObject
    {
        public string ServerInfoString { get; set; }
    }
}
