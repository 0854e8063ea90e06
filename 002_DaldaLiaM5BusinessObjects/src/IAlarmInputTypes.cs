namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Class IAlarmInputTypes.
    /// </summary>
    public class IAlarmInputTypes : BusinessObject
    {
        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the fk connection.
        /// </summary>
        /// <value>The fk connection.</value>
        public int FkConnection { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public int Type { get; set; }

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>The options.</value>
        public string Options { get; set; }

        /// <summary>
        /// Gets or sets the iALARM type on.
        /// </summary>
        /// <value>The iALARM type on.</value>
        public int IAlarmTypeON { get; set; }

        /// <summary>
        /// Gets or sets the iALARM type off.
        /// </summary>
        /// <value>The iALARM type off.</value>
        public int IAlarmTypeOFF { get; set; }

        /// <summary>
        /// Gets or sets the ra system.
        /// </summary>
        /// <value>The ra system.</value>
        public int RaSystem { get; set; }

        /// <summary>
        /// Resistor level.
        /// </summary>
        public int FkResistorLevel { get; set; }
    }
}
