/*
 * Holds a zone's number, two name fields and its owner value.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class Zone : BusinessObject
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public int Owner { get; set; }
    }
}
