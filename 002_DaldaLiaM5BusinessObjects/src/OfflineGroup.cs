/*
 * Holds a named group of offline units; the list stays null until a caller assigns it.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using System.Collections.Generic;

    public class OfflineGroup : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<OfflineUnit> OfflineUnits { get; set; }
    }
}
