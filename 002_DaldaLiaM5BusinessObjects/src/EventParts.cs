namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Class EventParts.
    /// </summary>
    public class EventParts : BusinessObject
    {
        /// <summary>
        /// Gets or sets the card identifier.
        /// </summary>
        /// <value>The card identifier.</value>
        public int? CardId { get; set; }
    }
}
