using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.Unit
{
    [DataContract]
    public enum UnitRequestType
    {
        /// <summary>Units on which drawings can be placed.</summary>
        [EnumMember] UNITS_SUPPORTING_DRAWINGS,
        /// <summary>The units below the unit QueryId, with their own subordinates.</summary>
        [EnumMember] SUBORDINATE_UNITS_OFFSPRING_OFFSPRING,
        /// <summary>The complete unit QueryId.</summary>
        [EnumMember] UNIT_COMPLETE
    }

    [DataContract]
    public class UnitRequest : RequestBase
    {
        [DataMember]
        public UnitRequestType RequestType { get; set; }

        [DataMember]
        public int QueryId { get; set; }
    }

    /// <summary>
    /// Units answered as lite units (Units), one complete unit (Unit) or all complete units
    /// (CompleteUnits, from GetAllUnits).
    /// </summary>
    [DataContract]
    public class UnitResponse : ResponseBase
    {
        [DataMember]
        public UnitLiteTransferObject[] Units { get; set; }

        [DataMember]
        public UnitTransferObject Unit { get; set; }

        [DataMember]
        public UnitTransferObject[] CompleteUnits { get; set; }
    }

    [DataContract]
    public class UnitInputRequest : RequestBase
    {
        [DataContract]
        public enum UnitInputRequestTypes
        {
            /// <summary>Inputs of the unit QueryId in the alarm area QueryIdTwo.</summary>
            [EnumMember] INPUTS_IN_SYSTEM_OR_AREA
        }

        [DataMember]
        public UnitInputRequestTypes RequestType { get; set; }

        [DataMember]
        public int QueryId { get; set; }

        [DataMember]
        public int QueryIdTwo { get; set; }
    }

    [DataContract]
    public class UnitInputResponse : ResponseBase
    {
        [DataMember]
        public AlarmSectionTransferObject[] AlarmSections { get; set; }
    }

    [DataContract]
    public enum CentralUnitConnectionRequestType
    {
        /// <summary>The central unit connections of the domain QueryId.</summary>
        [EnumMember] CENTRAL_UNIT_CONNECTIONS_IN_DOMAIN
    }

    [DataContract]
    public class CentralUnitConnectionRequest : RequestBase
    {
        [DataMember]
        public CentralUnitConnectionRequestType RequestType { get; set; }

        [DataMember]
        public int QueryId { get; set; }
    }

    [DataContract]
    public class CentralUnitConnectionResponse : ResponseBase
    {
        [DataMember]
        public CentralUnitConnectionTransferObject[] CentralUnitConnections { get; set; }
    }

    [DataContract]
    public class CentralUnitRequest : RequestBase
    {
        [DataContract]
        public enum CentralUnitRequestTypes
        {
            /// <summary>The central units below the central unit QueryId.</summary>
            [EnumMember] GET_SUBORDINATE_CENTRAL_UNITS,
            /// <summary>The central units of the connection QueryId below the parent QueryIdTwo.</summary>
            [EnumMember] GET_SUBORDINATE_CENTRAL_UNITS_WITH_PARENTID
        }

        [DataMember]
        public CentralUnitRequestTypes RequestType { get; set; }

        [DataMember]
        public int QueryId { get; set; }

        [DataMember]
        public int QueryIdTwo { get; set; }
    }

    [DataContract]
    public class CentralUnitResponse : ResponseBase
    {
        [DataMember]
        public CentralUnitTransferObject[] CentralUnits { get; set; }
    }

    [DataContract]
    public class TerminalBusUnitRequest : RequestBase
    {
        [DataContract]
        public enum TerminalBusUnitRequestTypes
        {
            /// <summary>The terminal bus unit QueryId.</summary>
            [EnumMember] TERMINAL_BUS_UNIT,
            /// <summary>The terminal bus units of the unit QueryId.</summary>
            [EnumMember] TERMINAL_BUS_UNITS_IN_SYSTEM
        }

        [DataMember]
        public TerminalBusUnitRequestTypes RequestType { get; set; }

        [DataMember]
        public int QueryId { get; set; }
    }

    [DataContract]
    public class TerminalBusUnitResponse : ResponseBase
    {
        [DataMember]
        public TerminalBusUnitTransferObject TerminalBusUnit { get; set; }

        [DataMember]
        public TerminalBusUnitTransferObject[] TerminalBusUnits { get; set; }
    }
}
