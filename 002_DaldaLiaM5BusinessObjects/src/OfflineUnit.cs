/*
 * Holds an offline unit: id, name, type, address, domain and position, plus a sync status and a
 * sync time kept as text.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using System;

    using SystemResources.Unit;

    public class OfflineUnit : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public UnitType Type { get; set; }
        public int Address { get; set; }
        public int DomainId { get; set; }
        public string Position { get; set; }
        public int SyncStatus { get; set; }
        public string SyncTime { get; set; }
    }
}
