/*
 * Holds an alarm output type as a plain id and name pair.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class AlarmOutputType : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
