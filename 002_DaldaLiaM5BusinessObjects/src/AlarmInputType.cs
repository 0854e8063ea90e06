/*
 * Holds an alarm input type as a plain id and name pair.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class AlarmInputType : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
