/*
 * Ties a converted drawing to one of its converted graphics, and to the drawing item, connection
 * and source table it stands for.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources;

    public class DrawingConvertedGraphicRelation : BusinessObject
    {
        public int Id { get; set; }
        public int DrawingConvertedId { get; set; }
        public int DrawingConvertedGraphicId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public int DrawingItemId { get; set; }
        public RaTable SourceTable { get; set; }
    }
}
