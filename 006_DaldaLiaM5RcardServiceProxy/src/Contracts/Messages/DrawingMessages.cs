/*
 * Data contracts for the drawing part of the service: requests derive from RequestBase and answers
 * from ResponseBase. Whole drawings and drawing-unit relations are read or written according to a
 * RequestAction from DefaultMessages, while the icon and relation requests also choose an
 * operation from a nested enum. Several of these types name a static GetKnownTypes in their
 * KnownType attribute, so the serializer also accepts the runtime types listed in
 * ContractKnownTypes.Types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.MessageBase;
using SystemResources;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// Reads drawings (all, one by DrawingId, a copy of one, a page of RControl drawings) or
    /// writes DrawingToSet as Action says.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class DrawingRequest : RequestBase
    {
        [DataMember]
        public RequestAction Action { get; set; }

        [DataMember]
        public DrawingTransferObject DrawingToSet { get; set; }

        [DataMember]
        public int DrawingId { get; set; }

        /// <summary>
        /// When this is set, DrawingId names the one drawing to read.
        /// </summary>
        [DataMember]
        public bool IsSingleDrawingRequest { get; set; }

        [DataMember]
        public bool DontLoadImages { get; set; }

        [DataMember]
        public bool ReturnCopyOfDrawing { get; set; }

        /// <summary>
        /// Paging for the RControl page read. No constructor here sets StartRow or PageSize, so a
        /// request that leaves them alone sends 0 for both, not the -1 that DefaultRequest starts
        /// with.
        /// </summary>
        [DataMember]
        public int StartRow { get; set; }

        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// DataContractSerializer calls the method named in the KnownType attribute to get extra
        /// types, here ContractKnownTypes.Types, that it may meet where a member is declared as a
        /// base type.
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    /// <summary>
    /// Creates a drawing item on drawing CurrentDrawingId from the one template object set.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class DrawingItemRequest : RequestBase
    {
        [DataMember]
        public int CurrentDrawingId { get; set; }

        /// <summary>
        /// Each template property stands for a different kind of drawing item; per the summary, one
        /// is set in a request and the others are left null.
        /// </summary>
        [DataMember]
        public AlarmAreaTransferObject AlarmAreaTemplateObject { get; set; }

        [DataMember]
        public DrawingTransferObject DrawingTemplateObject { get; set; }

        [DataMember]
        public UnitLiteTransferObject UnitLiteTemplateObject { get; set; }

        [DataMember]
        public AlarmSectionTransferObject AlarmSectionTemplateObject { get; set; }

        [DataMember]
        public CameraTransferObject CameraTemplateObject { get; set; }

        [DataMember]
        public AttendanceAreaTransferObject AttendanceAreaTemplateObject { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class DrawingItemResponse : ResponseBase
    {
        [DataMember]
        public DrawingItemTransferObject NewDrawingItem { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    [DataContract]
    public class DrawingItemIconRequest : RequestBase
    {
        /// <summary>
        /// Because the enum is nested, code outside this class refers to it as
        /// DrawingItemIconRequest.DrawingItemIconRequestTypes; RequestType holds one of its values.
        /// </summary>
        [DataContract]
        public enum DrawingItemIconRequestTypes
        {
            [EnumMember] GetDrawingItemIconList,
            [EnumMember] SetDrawingItemIcon,
            [EnumMember] DeleteDrawingItemIcon
        }

        [DataMember]
        public DrawingItemIconRequestTypes RequestType { get; set; }

        /// <summary>
        /// Id of the icon to read or delete.
        /// </summary>
        [DataMember]
        public int QueryId { get; set; }

        /// <summary>
        /// The icon that SetDrawingItemIcon writes; the read and delete types go by QueryId
        /// instead.
        /// </summary>
        [DataMember]
        public DrawingItemIconTransferObject IconToSet { get; set; }
    }

    [DataContract]
    public class DrawingItemIconResponse : ResponseBase
    {
        [DataMember]
        public DrawingItemIconTransferObject Icon { get; set; }

        [DataMember]
        public DrawingItemIconTransferObject[] Icons { get; set; }
    }

    /// <summary>
    /// Carries both a RequestAction and its own RequestType, so a caller sets the pair that matches
    /// the operation it wants.
    /// </summary>
    [DataContract]
    public class DrawingUnitRelationRequest : RequestBase
    {
        [DataContract]
        public enum DrawingUnitRelationRequestTypes
        {
            [EnumMember] GetAllDrawingToUnitMap,
            [EnumMember] GetMappingBetweenDrawingAndUnit,
            [EnumMember] SetMappingBetweenDrawingAndUnit
        }

        [DataMember]
        public RequestAction Action { get; set; }

        [DataMember]
        public DrawingUnitRelationRequestTypes RequestType { get; set; }

        /// <summary>
        /// The relation that SetMappingBetweenDrawingAndUnit writes.
        /// </summary>
        [DataMember]
        public DrawingUnitRelationTransferObject DrawingUnitRelationObjectToSet { get; set; }

        /// <summary>
        /// DrawingId and UnitId together name the drawing-unit pair for
        /// GetMappingBetweenDrawingAndUnit.
        /// </summary>
        [DataMember]
        public int DrawingId { get; set; }

        [DataMember]
        public int UnitId { get; set; }
    }

    [DataContract]
    public class DrawingUnitRelationResponse : ResponseBase
    {
        [DataMember]
        public DrawingUnitRelationTransferObject DrawingUnitRelation { get; set; }

        [DataMember]
        public DrawingUnitRelationTransferObject[] DrawingUnitRelations { get; set; }
    }

    /// <summary>
    /// Asks for the RelationStatus of the single relation in Relation;
    /// DrawingUnitRelationStatusResponse carries the answer.
    /// </summary>
    [DataContract]
    public class DrawingUnitRelationStatusRequest : RequestBase
    {
        [DataMember]
        public DrawingUnitRelationTransferObject Relation { get; set; }
    }

    [DataContract]
    public class DrawingUnitRelationStatusResponse : ResponseBase
    {
        [DataMember]
        public RelationStatus Status { get; set; }
    }

    /// <summary>
    /// Reads the state windows (OverviewMode: with drawings in overview mode) or upgrades the
    /// state window UpgradeStateWindowId to a drawing.
    /// </summary>
    [DataContract]
    public class StateWindowRequest : RequestBase
    {
        [DataMember]
        public bool OverviewMode { get; set; }

        [DataMember]
        public int UpgradeStateWindowId { get; set; }
    }

    /// <summary>
    /// Unlike StateWindowRequest, this answer registers known types; StateWindows holds the windows
    /// read, and Drawing holds the single drawing an upgrade yields.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class StateWindowResponse : ResponseBase
    {
        [DataMember]
        public StateWindowTransferObject[] StateWindows { get; set; }

        [DataMember]
        public DrawingTransferObject Drawing { get; set; }

        public static IEnumerable<Type> GetKnownTypes() => ContractKnownTypes.Types;
    }

    /// <summary>
    /// Publishes every drawing marked as published; WorkId is the base number of the work's
    /// progress events.
    /// </summary>
    [DataContract]
    public class PublishDrawingRequest : RequestBase
    {
        [DataMember]
        public int WorkId { get; set; }
    }
}
