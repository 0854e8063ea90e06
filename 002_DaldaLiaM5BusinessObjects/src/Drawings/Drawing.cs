/*
 * Holds one drawing with its items, background image and settings, and on construction registers a
 * length rule on Name.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.BusinessRules;


namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class Drawing : BusinessObject
    {
        public Drawing()
        {
            // Items starts as an empty list so items can be added at once; the public setter can
            // still replace it, even with null.
            Items = new List<DrawingItem>();
            AddRule(new ValidateLength("Name", "Ritningens namn måste vara mellan 1 och 250 tecken långt", 1, 250));
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool ShowInRcontrol { get; set; }

        public bool OperationalModeRequiresPassword { get; set; }

        public byte[] BackgroundImage { get; set; }

        public List<DrawingItem> Items { get; set; }

        public int ZoomLevel { get; set; }
        
        public int ParentModelId { get; set; }
    }
}
