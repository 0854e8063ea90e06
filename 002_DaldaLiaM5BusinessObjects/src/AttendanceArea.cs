namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Attendance area row; ParentAttendanceAreaId points at the enclosing area.
    /// </summary>
    public class AttendanceArea : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public int UnitId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public int ParentAttendanceAreaId { get; set; }
    }
}
