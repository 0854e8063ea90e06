/*
 * Holds an alarm system and its connection id; CentralUnitConnection stays null until a caller
 * sets it.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class AlarmSystem : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ConnectionId { get; set; }
        public CentralUnitConnection CentralUnitConnection { get; set; } // not mapped in DB
    }
}
