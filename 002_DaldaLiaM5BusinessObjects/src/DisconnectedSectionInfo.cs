/*
 * Identifies a disconnected section by unit number, io number and system number.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class DisconnectedSectionInfo : BusinessObject
    {
        public int UnitNumber { get; set; }
        public int Io { get; set; }
        public int SystemNumber { get; set; }
    }
}
