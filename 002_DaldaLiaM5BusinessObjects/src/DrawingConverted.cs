/*
 * Holds a converted drawing: its own id, the source drawing id, name, data bytes and format type.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources;

    public class DrawingConverted : BusinessObject
    {
        public int Id { get; set; }
        public int DrawingId { get; set; }
        public byte[] DrawingData { get; set; }
        public string DrawingName { get; set; }
        public DataFormatType DrawingType { get; set; }
    }
}
