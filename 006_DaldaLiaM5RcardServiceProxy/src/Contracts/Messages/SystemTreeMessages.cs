/*
 * Data contracts for reading the system tree and sending commands into it: video systems, cameras,
 * alarm references, zones, connections, domains, windows, attendance areas, and the child and
 * referencing links between tree objects. Requests derive from RequestBase, and answers, mostly
 * arrays of one transfer object type, derive from ResponseBase. The three link queries hold
 * members declared as the base TransferObject. They and several answers register
 * ContractKnownTypes.Types, so objects of the derived types listed there can travel in those
 * members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.MessageBase;
using SystemResources;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// One video system (IsSingleVideoSystemRequest with VideoSystemId) or all of them.
    /// </summary>
    [DataContract]
    public class VideoSystemRequest : RequestBase
    {
        /// <summary>
        /// When this is true, VideoSystemId names the one system; otherwise the request asks for
        /// all video systems.
        /// </summary>
        [DataMember]
        public bool IsSingleVideoSystemRequest { get; set; }

        [DataMember]
        public int VideoSystemId { get; set; }
    }

    /// <summary>
    /// One camera (IsSingleCameraRequest with CameraId) or the cameras of VideoSystem.
    /// </summary>
    [DataContract]
    public class CameraRequest : RequestBase
    {
        /// <summary>
        /// When this is true, CameraId names the camera; when false, VideoSystem selects whose
        /// cameras are read.
        /// </summary>
        [DataMember]
        public bool IsSingleCameraRequest { get; set; }

        [DataMember]
        public int CameraId { get; set; }

        [DataMember]
        public VideoSystemTransferObject VideoSystem { get; set; }
    }

    /// <summary>
    /// A command for a unit or device (door, alarm section/zone, attendance, camera).
    /// </summary>
    [DataContract]
    public class ControlUnitRequest : RequestBase
    {
        /// <summary>
        /// One RcontrolTransferObject stands for the whole command, whatever kind of device it is
        /// for.
        /// </summary>
        [DataMember]
        public RcontrolTransferObject RcontrolObject { get; set; }
    }

    /// <summary>
    /// This answer and the next four alarm answers register ContractKnownTypes.Types; the answers
    /// from ZoneResponse to AttendanceAreaResponse do not.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class AlarmRefResponse : ResponseBase
    {
        [DataMember]
        public AlarmRefTransferObject[] AlarmRefs { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class AlarmTextResponse : ResponseBase
    {
        [DataMember]
        public AlarmTextTransferObject[] AlarmTextRefs { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class IAlarmRefsResponse : ResponseBase
    {
        [DataMember]
        public IAlarmRefsTransferObject[] IAlarmRefs { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class IAlarmTypesResponse : ResponseBase
    {
        [DataMember]
        public IAlarmTypesTransferObject[] IAlarmTypes { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class IAlarmInputTypesResponse : ResponseBase
    {
        [DataMember]
        public IAlarmInputTypesTransferObject[] IAlarmInputTypes { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    public class ZoneResponse : ResponseBase
    {
        [DataMember]
        public ZoneTransferObject[] Zones { get; set; }
    }

    [DataContract]
    public class SystemTreeConnectionResponse : ResponseBase
    {
        [DataMember]
        public SystemTreeConnectionTransferObject[] SystemTreeConnections { get; set; }
    }

    /// <summary>
    /// Has no members beyond those of RequestBase, as does AttendanceAreaRequest below.
    /// </summary>
    [DataContract]
    public class DomainRequest : RequestBase
    {
    }

    [DataContract]
    public class DomainResponse : ResponseBase
    {
        [DataMember]
        public DomainTransferObject[] Domains { get; set; }
    }

    [DataContract]
    public class EventWindowResponse : ResponseBase
    {
        [DataMember]
        public EventWindowTransferObject[] EventWindows { get; set; }
    }

    [DataContract]
    public class AttendanceAreaRequest : RequestBase
    {
    }

    [DataContract]
    public class AttendanceAreaResponse : ResponseBase
    {
        [DataMember]
        public AttendanceAreaTransferObject[] AttendanceAreas { get; set; }
    }

    /// <summary>
    /// Asks which kinds of children (QueryTypes) the object TransferObject has.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class ChildRelationRequest : RequestBase
    {
        /// <summary>
        /// Declared as the base TransferObject, so the object sent may be of any derived type,
        /// which the serializer accepts only if that type is in ContractKnownTypes.Types.
        /// </summary>
        [DataMember]
        public TransferObject TransferObject { get; set; }

        [DataMember]
        public ChildRelationObjectTypes QueryTypes { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    public class ChildRelationResponse : ResponseBase
    {
        /// <summary>
        /// This answer holds one ChildRelationTransferObject and, unlike the other link messages,
        /// registers no known types.
        /// </summary>
        [DataMember]
        public ChildRelationTransferObject ChildRelation { get; set; }
    }

    /// <summary>
    /// Asks for the children of the kinds QueryTypes below ParentObject.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class ChildrenRequest : RequestBase
    {
        [DataMember]
        public TransferObject ParentObject { get; set; }

        [DataMember]
        public ChildRelationObjectTypes QueryTypes { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class ChildrenResponse : ResponseBase
    {
        /// <summary>
        /// Elements in one array may be of different derived TransferObject types, and each of
        /// those types must be among the known types.
        /// </summary>
        [DataMember]
        public TransferObject[] Children { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    /// <summary>
    /// Asks for the objects of the kinds QueryTypes that refer to TargetObject.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class ReferencingObjectsRequest : RequestBase
    {
        [DataMember]
        public TransferObject TargetObject { get; set; }

        /// <summary>
        /// QueryTypes here is a ReferencingObjectTypes value, not the ChildRelationObjectTypes used
        /// by the two child queries above.
        /// </summary>
        [DataMember]
        public ReferencingObjectTypes QueryTypes { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class ReferencingObjectsResponse : ResponseBase
    {
        [DataMember]
        public TransferObject[] ReferencingObjects { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }
}
