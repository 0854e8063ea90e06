namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// Icon size as a percentage; no range is enforced.
    /// </summary>
    public class DrawingItemIconSizeProperty : BusinessObject
    {
        public DrawingItemIconSizeProperty()
        {
                    
        }

        /// <summary>
        /// Gets or sets the icon size in percent.
        /// </summary>
        /// <value>
        /// The icon size in percent.
        /// </value>
        public int IconSizeInPercent { get; set; }

        public DrawingItemIconSizeProperty(int sizeInPercent)
        {
            IconSizeInPercent = sizeInPercent;
        }
    }
}
