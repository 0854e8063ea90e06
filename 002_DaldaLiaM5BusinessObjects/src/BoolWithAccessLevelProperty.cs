namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Boolean setting that also carries the access level needed to change it; the level defaults
    /// to 0.
    /// </summary>
    public class BoolWithAccessLevelProperty : BusinessObject
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BoolProperty" /> is activated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if activated; otherwise, <c>false</c>.
        /// </value>
        public bool IsActivated { get; set; }

        /// <summary>
        /// Gets the access level.
        /// </summary>
        /// <value>
        /// The access level.
        /// </value>
        public int AccessLevel { get; set; }

        public BoolWithAccessLevelProperty(bool isActivated, int accessLevel = 0)
        {
            IsActivated = isActivated;
            AccessLevel = accessLevel;
        }
    }
}
