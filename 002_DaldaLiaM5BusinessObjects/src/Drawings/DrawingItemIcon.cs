/*
 * Holds a drawing item icon: id, image bytes, description, name and a read-only flag. The
 * constructors set only the id, or the id, bytes and description. Every other field, ReadOnly
 * included, keeps its default.
 */
namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class DrawingItemIcon : BusinessObject
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public byte[] ItemIcon { get; set; }
        public string Name { get; set; }
        public bool ReadOnly { get; set; }

        public DrawingItemIcon()
        {
        }

        public DrawingItemIcon(int iconId)
        {
            Id = iconId;
        }

        public DrawingItemIcon(int id, byte[] icon, string description)
        {
            Id = id;
            ItemIcon = icon;
            Description = description;
        }
    }
}
