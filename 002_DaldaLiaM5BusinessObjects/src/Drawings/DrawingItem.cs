/*
 * Common base for everything placed on a Drawing: identity, owning drawing id, integer position,
 * name and description.
 */
using System.Drawing;


namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public abstract class DrawingItem : BusinessObject
    {
		public int Id { get; set; }

		public int DrawingId { get; set; }

		public Point LocationOnDrawing { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }
    }
}
