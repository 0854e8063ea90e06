/*
 * Data contracts for offline units: listing the units of a domain, fetching the binary data to
 * write to one unit, and handing the log read from that unit back to the server. Both binary
 * exchanges identify the unit by OfflineUnitId and carry a SyncStamp string. None of these types
 * registers known types.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.OfflineUnits
{
    /// <summary>
    /// Its only value is also the enum's default 0, so an OfflineUnitRequest that never sets
    /// RequestType still asks for the units of the domain QueryId.
    /// </summary>
    [DataContract]
    public enum OfflineUnitRequestType
    {
        /// <summary>The offline units of the domain QueryId.</summary>
        [EnumMember] GET_OFFLINE_UNITS_IN_DOMAIN
    }

    [DataContract]
    public class OfflineUnitRequest : RequestBase
    {
        [DataMember]
        public OfflineUnitRequestType RequestType { get; set; }

        [DataMember]
        public int QueryId { get; set; }
    }

    [DataContract]
    public class OfflineUnitResponse : ResponseBase
    {
        [DataMember]
        public OfflineUnitTransferObject[] OfflineUnits { get; set; }
    }

    /// <summary>
    /// Asks for the data to write to an offline unit (deployment data only when asked for).
    /// </summary>
    [DataContract]
    public class OfflineUnitBinaryDataRequest : RequestBase
    {
        [DataMember]
        public int OfflineUnitId { get; set; }

        [DataMember]
        public int DomainId { get; set; }

        [DataMember]
        public bool IncludeDeploymentData { get; set; }
    }

    [DataContract]
    public class OfflineUnitBinaryDataResponse : ResponseBase
    {
        [DataMember]
        public byte[] DeploymentData { get; set; }

        [DataMember]
        public byte[] UpdateData { get; set; }

        [DataMember]
        public byte[] IdentificationData { get; set; }

        [DataMember]
        public byte[] LogDataRequest { get; set; }

        [DataMember]
        public string SyncStamp { get; set; }

        [DataMember]
        public byte[] FactoryResetRequest { get; set; }

        /// <summary>
        /// IsDeviceConfigValid, ErrorNotAuthorized and ErrorCode report the outcome inside this
        /// message itself, alongside whatever ResponseBase carries.
        /// </summary>
        [DataMember]
        public bool IsDeviceConfigValid { get; set; }

        [DataMember]
        public bool ErrorNotAuthorized { get; set; }

        [DataMember]
        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// Hands the log read from an offline unit, with the unit's reader options and versions, to
    /// the server.
    /// </summary>
    [DataContract]
    public class OfflineUnitBinaryLogDataRequest : RequestBase
    {
        [DataMember]
        public int OfflineUnitId { get; set; }

        [DataMember]
        public ushort OfflineUnitAddress { get; set; }

        [DataMember]
        public byte[] LogData { get; set; }

        /// <summary>
        /// The length is sent as its own field next to LogData rather than being taken from the
        /// array.
        /// </summary>
        [DataMember]
        public int LogDataLength { get; set; }

        [DataMember]
        public string SyncStamp { get; set; }

        [DataMember]
        public string ReaderOptions { get; set; }

        [DataMember]
        public int BootloaderVersion { get; set; }

        [DataMember]
        public int FirmwareVersion { get; set; }

        [DataMember]
        public int HardwareRevision { get; set; }
    }

    /// <summary>
    /// Has no members of its own, so the outcome of a log upload can be read only from the members
    /// of ResponseBase.
    /// </summary>
    [DataContract]
    public class OfflineUnitBinaryLogDataResponse : ResponseBase
    {
    }
}
