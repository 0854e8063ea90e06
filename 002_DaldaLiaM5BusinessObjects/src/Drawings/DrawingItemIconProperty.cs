namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// Icon setter with a flag for whether the user may change it.
    /// </summary>
    public class DrawingItemIconProperty : BusinessObject
    {
        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public DrawingItemIcon Icon { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is user allowed to change icon.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is user allowed to change icon; otherwise, <c>false</c>.
        /// </value>
        public bool IsUserAllowedToChangeIcon { get; private set; }

        public DrawingItemIconProperty(DrawingItemIcon image)
        {
            // Icon is always null here, so a new icon is made and then replaced by image, which
            // may be null.
            if (Icon == null)
                Icon = new DrawingItemIcon();

            Icon = image;
            IsUserAllowedToChangeIcon = false;
        }

        public DrawingItemIconProperty(DrawingItemIcon image, bool isReadonly)
        {
            if (Icon == null)
                Icon = new DrawingItemIcon();

            Icon = image;
            // IsUserAllowedToChangeIcon is the inverse of isReadonly, so a read-only icon may not be
            // changed.
            IsUserAllowedToChangeIcon = !isReadonly;
        }

        public DrawingItemIconProperty(int iconId)
        {
            if (Icon == null)
                Icon = new DrawingItemIcon();

            // Only the id is set; the flag stays false and the icon has no picture data.
            Icon.Id = iconId;
        }
    }
}
