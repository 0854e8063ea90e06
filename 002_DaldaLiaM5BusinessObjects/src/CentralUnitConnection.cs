/*
 * Holds a central unit connection as a plain id and name.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class CentralUnitConnection : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
