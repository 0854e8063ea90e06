namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Alarm area row; when Name2 is non-empty, views show it instead of Name.
    /// </summary>
    public class AlarmArea : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public int UnitId { get; set; }
        public UnitLite UnitLite { get; set; }
    }
}
