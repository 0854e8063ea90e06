namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Class IAlarmRefs.
    /// </summary>
    public class IAlarmRefs : BusinessObject
    {
        /// <summary>
        /// Gets or sets the pk number.
        /// </summary>
        /// <value>The pk number.</value>
        public int PkNumber { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public int Type { get; set; }

        /// <summary>
        /// Gets or sets the fk zone.
        /// </summary>
        /// <value>The fk zone.</value>
        public int FkZone { get; set; }

        /// <summary>
        /// Gets or sets the fk unit.
        /// </summary>
        /// <value>The fk unit.</value>
        public int FkUnit { get; set; }

        /// <summary>
        /// Gets or sets the unit io number.
        /// </summary>
        /// <value>The unit io number.</value>
        public int UnitIONumber { get; set; }

        /// <summary>
        /// Gets or sets the fk in out type.
        /// </summary>
        /// <value>The fk in out type.</value>
        public int FkInOutType { get; set; }

        /// <summary>
        /// Gets or sets the alarm address.
        /// </summary>
        /// <value>The alarm address.</value>
        public int AlarmAddress { get; set; }

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>The options.</value>
        public string Options { get; set; }
    }
}
