/*
 * Holds one unit output: id, name, icon id, virtual-connection flag and port number.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class UnitOutput : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IconId { get; set; }
        public bool IsVirtualConnection { get; set; }
        public int InputPortNumber { get; set; }
    }
}
