/*
 * Holds one unit input or output, with InputOutputType saying which, plus name, virtual-connection
 * flag, alarm address and port number.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources.Unit;
    public class UnitInputOutput : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsVirtualConnection { get; set; }
        public int AlarmAddress { get; set; }
        public int InputPortNumber { get; set; }
        public InputOutputType InputOutputType { get; set; }
    }
}
