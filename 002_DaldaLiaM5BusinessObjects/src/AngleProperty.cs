namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Angle in whole degrees; no range is enforced.
    /// </summary>
    public class AngleProperty : BusinessObject
    {
        /// <summary>
        /// Gets or sets the angle in degrees.
        /// </summary>
        /// <value>
        /// The angle in degrees.
        /// </value>
        public int Angle { get; set; }
    }
}
