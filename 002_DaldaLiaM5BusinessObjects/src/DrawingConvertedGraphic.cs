/*
 * Holds one graphic for a drawing icon: the icon id, the table the icon comes from, the graphic
 * bytes and format.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources;

    public class DrawingConvertedGraphic : BusinessObject
    {
        public int Id { get; set; }
        public int DrawingIconId { get; set; }
        public RaTable IconSourceTable { get; set; }
        public byte[] GraphicObject { get; set; }
        public DataFormatType GraphicType { get; set; }
        public string RaStampSync { get; set; }
    }
}
