namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Class IAlarmTypes.
    /// </summary>
    public class IAlarmTypes : BusinessObject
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
        /// Gets or sets the ra system.
        /// </summary>
        /// <value>The ra system.</value>
        public int RaSystem { get; set; }

        /// <summary>
        /// Gets or sets the alarm name of the group.
        /// </summary>
        /// <value>The alarm group name.</value>
        public string AlarmGroupName { get; set; }

        /// <summary>
        /// Gets or sets the alarm priority.
        /// </summary>
        /// <value>The alarm priority.</value>
        public int AlarmPriority { get; set; }

        /// <summary>
        /// Gets or sets the wav data.
        /// </summary>
        /// <value>The wav data.</value>
        public byte[] WavData { get; set; }
    }
}
