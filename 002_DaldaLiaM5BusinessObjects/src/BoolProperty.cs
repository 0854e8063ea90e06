namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Single on or off setting, set only through the constructor.
    /// </summary>
    public class BoolProperty : BusinessObject
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BoolProperty" /> is activated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if activated; otherwise, <c>false</c>.
        /// </value>
        public bool IsActivated { get; set; }

        public BoolProperty(bool isActivated)
        {
            IsActivated = isActivated;
        }
    }
}
