/*
 * Holds a central unit's id, name and position; the copy constructor takes over only Id, leaving
 * Name and Position null.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class CentralUnit : BusinessObject
    {
        public CentralUnit()
        {
        }

        public CentralUnit(CentralUnit centralUnit)
        {
            Id = centralUnit.Id;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
    }
}
