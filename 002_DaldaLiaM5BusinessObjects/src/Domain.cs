/*
 * Holds a domain as a plain id and name pair.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class Domain : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
