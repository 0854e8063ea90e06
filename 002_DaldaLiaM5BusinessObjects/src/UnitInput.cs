/*
 * Holds one unit input. The constructor marks it unset with Id -1, an empty name and no virtual
 * connection, while IconId, AlarmAddress and InputPortNumber start at 0.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public  class UnitInput : BusinessObject
    {
        public UnitInput()
        {
            Id = -1;
            Name = "";
            IsVirtualConnection = false;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int IconId { get; set; }
        public bool IsVirtualConnection { get; set; }
        public int AlarmAddress { get; set; }
        public int InputPortNumber { get; set; }
    }
}
