/*
 * Describes one hardware unit: its parent unit, address, input and output counts, and connection.
 * Its one piece of logic is VisualStyle, which sorts Type into a drawing style using four private
 * switch checks tried in a fixed order. The copy and int constructors fill only Id and UnitId and
 * leave every other field at its default.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources.Unit;

    /// <summary>
    /// Represents all type of hardware installed in the system (not actor or service units)
    /// </summary>
    public class Unit : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public UnitType Type { get; set; }
        public int BusType { get; set; }
        /// <summary>
        /// Parent unit
        /// </summary>
        public int ParentUnitId { get; set; }
        public int Version { get; set; }
        public int State { get; set; }
        public string LastEvent { get; set; }
        public int DomainId { get; set; }
        public int Address { get; set; }
        public int NumberOfInputs { get; set; }
        public int NumberOfOutputs { get; set; }
        public int CentralUnitConnectionId { get; set; }

        /// <summary>
        /// For use with UnitConnection - is assumed to always hold UnitConnection.UnitId
        /// </summary>
        public int UnitId { get; set; }

        public Unit()
        {
        }

        /// <summary>
        /// Takes over only Id and UnitId, so the copy is not a full clone: Name, Type and the rest
        /// stay at defaults. The argument must not be null, or the first line throws.
        /// </summary>
        public Unit(Unit unit)
        {
            Id = unit.Id;
            UnitId = unit.UnitId;
        }

        /// <summary>
        /// Sets Id and UnitId to the same value, so new Unit(7) has Id 7 and UnitId 7.
        /// </summary>
        public Unit(int unitId)
        {
            Id = unitId;
            UnitId = unitId;
        }
    
        /// <summary>
        /// Checks run in this order: reader, database board, IO board, central unit, and the first
        /// match decides. Database and IO boards give Unknown, the same as an unlisted type, so
        /// only readers and central units get a style of their own.
        /// </summary>
        public UnitVisualStyle VisualStyle
        {
            get
            {
                if (IsReader())
                    return UnitVisualStyle.ReaderWithKeyboardAndDisplay;

                if (IsDbCircuitBoard())
                    return UnitVisualStyle.Unknown;

                if (IsIoCircuitBoard())
                    return UnitVisualStyle.Unknown;

                if (IsCentralUnitCircuitBoard())
                    return UnitVisualStyle.CentralUnit;
                return UnitVisualStyle.Unknown;
            }
        }

        /// <summary>
        /// True only for the two central unit types named here; any other Type gives false.
        /// </summary>
        private bool IsCentralUnitCircuitBoard()
        {
            switch (Type)
            {
                case UnitType.CentralUnit: //32
                case UnitType.McCentralUnit: //34
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// A match here makes VisualStyle return Unknown before the IO and central unit checks are
        /// reached.
        /// </summary>
        private bool IsDbCircuitBoard()
        {
            switch (Type)
            {
                case UnitType.ACS: //35
                case UnitType.H2010: //45
                case UnitType.RPLAN: //64
                case UnitType.RWThanos: //67
                case UnitType.RPlanBelgium: //71
                case UnitType.OpuMrTicket: //75
                case UnitType.OpuBsGala: //77
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// A match here makes VisualStyle return Unknown before the central unit check is reached.
        /// </summary>
        private bool IsIoCircuitBoard()
        {
            switch (Type)
            {
                case UnitType.O80: //41
                case UnitType.Io69: //69
                case UnitType.Io74:
                case UnitType.Crossactor: //125
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true for two groups of types: the reader models and the service types listed
        /// below them; any other type gives false.
        /// </summary>
        private bool IsReader()
        {
            switch (Type)
            {
                case UnitType.Ac11C:
                case UnitType.Ac11Cv3:
                case UnitType.Ac12Cv3:
                case UnitType.Ac12C:
                case UnitType.Ac11Cpkt:
                case UnitType.AcGala:
                case UnitType.Ac40C:
                case UnitType.Ac41C:
                case UnitType.Ac42C:
                case UnitType.Ac43C:
                case UnitType.Ac44C:
                case UnitType.Ac45C:
                case UnitType.Ac11Bs:
                case UnitType.Ac12Bs:
                case UnitType.Ac13Bs:
                case UnitType.Ac14Bs:
                case UnitType.Ac15Bs:
                case UnitType.Ac11Be:
                case UnitType.Ac12Be:
                case UnitType.Ac13Be:
                case UnitType.Ac14Be:
                case UnitType.Ac15Be:
                case UnitType.AcUni:
                    return true;//Reader 

                // These service types share the reader result, so VisualStyle gives them
                // ReaderWithKeyboardAndDisplay as well.
                case UnitType.Visiolink4_20: //57
                case UnitType.Visiolink10_36: //58
                case UnitType.Visiolink24_72: //59
                case UnitType.VisitorPc2Pc4:
                case UnitType.VisitorPc6Pc8:
                case UnitType.VisitorPc10Pc12:
                case UnitType.VisitorBc3Bc4:
                case UnitType.VisitorBc6Bc8:
                case UnitType.VisitorBc10Bc12:
                case UnitType.VisitorBc20Bc24:
                case UnitType.VisitorAj:
                    return true; //Service
                default:
                    return false;

            }
        }
    }
}
