/*
 * Full unit record that adds style, bus, domain, parent, state, version, address and input and
 * output counts to UnitLiteModel. The added fields are plain auto-properties with no change
 * notification.
 */
using SystemResources;
using DaldaLia.M5.BusinessObjects;

namespace DaldaLia.M5.RcardModel
{
    public class UnitModel : UnitLiteModel
    {
        public UnitVisualStyle VisualStyle { get; set; }
        public int BusType { get; set; }
        public int DomainId { get; set; }
        public string LastEvent { get; set; }
        public int ParentUnitId { get; set; }
        public int State { get; set; }
        public int Version { get; set; }
        public int Address { get; set; }
        public int NumberOfInputs { get; set; }
        public int NumberOfOutputs { get; set; }
    }
}
