namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources.Unit;

    /// <summary>
    /// Light copy of Unit for lists; it takes only the display fields.
    /// </summary>
    public class UnitLite : BusinessObject
    {
        public UnitLite()
        {
        }

        public UnitLite(Unit unit)
        {
            this.Id = unit.Id;
            // UnitId is set from unit.Id, not unit.UnitId, so the two always match here even when
            // they differ on the source.
            this.UnitId = unit.Id;
            this.Name = unit.Name;
            this.Position = unit.Position;
            this.Type = unit.Type;
            this.CentralUnitConnectionId = unit.CentralUnitConnectionId;
        }

        /// <summary>
        /// Gets or sets the unit id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the unit.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// Type of unit.
        /// </summary>
        public UnitType Type { get; set; }

        public int CentralUnitConnectionId { get; set; }

        /// <summary>
        /// For use with UnitConnectionLite - is assumed to always hold UnitConnectionLite.UnitId
        /// </summary>
        public int UnitId { get; set; }
    }
}
