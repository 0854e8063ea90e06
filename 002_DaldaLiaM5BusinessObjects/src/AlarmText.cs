/*
 * Holds one alarm action text row: keys to its source, connection, zone and unit, the unit's
 * input/output number, and the name and message text. The type fields are plain ints with no
 * checks.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class AlarmText : BusinessObject
    {
        /// <summary>
        /// {PK_ALARM_ACTION_TEXT_REF}
        /// </summary>
        public int PkAlarmActionTextRef { get; set; }
        public int FkSource { get; set; }
        public int SourceTableNumber { get; set; }
        public int Type { get; set; }
        public int ActionTextType { get; set; }
        public int FkConnection { get; set; }
        public int FkZone { get; set; }
        public int FkUnit { get; set; }
        public int UnitIONumber { get; set; }
        public string Name { get; set; }
        public string ActionMessage { get; set; }
    }
}
