/*
 * Defines the fixed integer codes used by the web layer and the interfaces that describe its API
 * objects. The enums give explicit values for card, document, message, period, template,
 * transaction, user, booking and booking-error states. The IW interfaces list the properties each
 * web object exposes, with dates kept as strings and optional keys as nullable ints. IWUserGroup
 * is the type argument to QueryHelper.NewQuery in the user group controller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using RaEntityFrameworkContext.Fenvatia.Models;
using log4net;

namespace WebAppELS.Models
{
    /// <summary>
    /// Values start at 1, so a default CardType field holds 0, which has no name here; casting any
    /// int to the enum succeeds without a range check.
    /// </summary>
    public enum CardType
    {
        NormalKeyCard = 1,
        TemporaryCard = 2,
        BookedCard = 3,
        PhoneCard = 4,
        NormalLongIdCard = 5,
        BookedLongIdCard = 6,
        CampingBookView = 7
    }

    /// <summary>
    /// Like CardType this starts at 1, so 0 is an unnamed value.
    /// </summary>
    public enum DocumentType
    {
        Bmp = 1,
        Jpg = 2,
        TextJpg = 3,
        Pdf = 4
    }

    /// <summary>
    /// Deleted is 0, so an uninitialised MessageRelationState reads as Deleted rather than as a new
    /// unsigned message.
    /// </summary>
    public enum MessageRelationState
    {
        Deleted = 0,
        UnsignedNew = 1,
        SignedLocally = 2,
        SignSentToServer = 3,
        SignedViaServer = 4
    }

    public enum MessageRelationType
    {
        Unit = 0,
        User = 1
    }

    /// <summary>
    /// NotUsed is 0 and is therefore the default of any PeriodState field.
    /// </summary>
    public enum PeriodState
    {
        NotUsed = 0,
        Started = 1,
        StartedWithError = 2,
        Closed = 3,
        Exported = 4
    }

    /// <summary>
    /// The values 2, 3, 7 and 8 leave gaps; an int such as 4 still casts to TemplateType but
    /// matches no name, which Enum.IsDefined can detect.
    /// </summary>
    public enum TemplateType
    {
        Card = 2,
        User = 3,
        Apartment = 7,
        CardGroup = 8
    }

    public enum TransactionType
    {
        TransactionStart = 1,
        TransactionMinute = 2,
        TransactionProgram = 3,
        TransactionExtra = 4,
        /// <summary>
        /// TransactionDetergent is 100 although it sits between 4 and 5; member order has no effect
        /// because every value is explicit, and 13 to 99 stay unassigned.
        /// </summary>
        TransactionDetergent = 100,
        TransactionBookObjStart = 5,
        TransactionBookObjMinute = 6,
        TransactionBookObjPassNotUsed = 7,
        TransactionDebFreeSum = 8,
        TransactionBalanceLoad = 9,
        TransactionCustomTransaction = 10,
        TransactionClientBalanceLoad = 11,
        TransactionBalanceLoadAdjust = 12
    }

    /// <summary>
    /// Active is 0 and is the default status of a new field.
    /// </summary>
    public enum UserStatus
    {
        Active = 0,
        MovingOut = 1,
        MovdedOut = 2,
        MovingIn = 3,
        Archive = 4,
    }

    public enum UserType
    {
        User = 0,
        Apartment = 1
    }

    /// <summary>
    /// Only Ok has an explicit value and the rest count on from it: NoAccess 1, BookingExits 2,
    /// NotBookable 3, InvalidInput 4, NotExist 5, DbError 6. Inserting a member in the middle would
    /// renumber every member after it.
    /// </summary>
    public enum BookError
    {
        Ok = 0,
        NoAccess,
        BookingExits,
        NotBookable,
        InvalidInput,
        NotExist,
        DbError
    }

    public enum BookingStatus
    {
        LocalNotSent = 0,
        SentToCentral = 1,
        ToBeDeleted = 2,
        /// <summary>
        /// No member has the value 3; the sequence jumps from ToBeDeleted at 2 to PassStarted at 4.
        /// </summary>
        PassStarted = 4,
        PassNotUsed = 5,
        PassFinished = 6,
        // Names used by M5Bookning for the lock states; a pass finished without being started was not used.
        ZBookAreaStateNotSentYet = LocalNotSent,
        ZBookAreaStateSent = SentToCentral,
        ZBookAreaStateDeletedNotSent = ToBeDeleted,
        ZBookAreaStatePassStarted = PassStarted,
        ZBookAreaStatePassFinished = PassNotUsed,
        ZBookAreaStatePassUsedAndFinished = PassFinished,
    }

    #region API Objects

    /// <summary>
    /// FkUserNumber, Type and RefId are nullable, but FkBookCardGroup and CardNumber are plain ints
    /// that read as 0 when unset.
    /// </summary>
    public interface IWCard
    {
        string CardIdentity { get; set; }

        string DatePeriods { get; set; }

        string EndDate { get; set; }

        string FieldEx1 { get; set; }

        string FieldEx2 { get; set; }

        int FkBookCardGroup { get; set; }

        int Id { get; set; }

        int? FkUserNumber { get; set; }

        string Name { get; set; }

        string PhoneShort { get; set; }

        string PhoneTele { get; set; }

        string PinCode { get; set; }

        string RaStamp { get; set; }

        string StartDate { get; set; }

        int? Type { get; set; }

        bool IsBlocked { get; set; }

        bool HasBooking { get; set; }

        bool HasPanel { get; set; }

        bool ShowRegister { get; set; }

        bool Expired { get; set; }

        string Color { get; set; }

        int CardNumber { get; set; }

        int? RefId { get; set; }

        bool AsciiCard { get; set; }
    }

    /// <summary>
    /// Here FkDepartment, FkUserGroup, Type, Status and Blocked are plain ints, unlike the nullable
    /// keys in IWUser, so a missing department or group shows as 0 rather than null.
    /// </summary>
    public interface IWCardUser
    {
        int PkUserNumber { get; set; }

        string LastName { get; set; }

        int Type { get; set; }

        string CardIdentity { get; set; }

        int Blocked { get; set; }

        string DatePeriods { get; set; }

        string PhoneTele { get; set; }

        string FieldEx1 { get; set; }

        string FieldEx2 { get; set; }

        int FkDepartment { get; set; }

        int FkUserGroup { get; set; }

        int Status { get; set; }

        bool Expired { get; set; }

        ICollection<WCard> Cards { get; set; }

        WFloor Floor { get; set; }

        WUserGroup UserGroup { get; set; }

        WDepartment Department { get; set; }

        WUser Child { get; set; }
    }

    public interface IWConnection
    {
        int? BaseAddress { get; set; }

        int Id { get; set; }

        string Name { get; set; }

        int? State { get; set; }
    }

    public interface IWDepartment
    {
        string DepartmentData { get; set; }

        string DepartmentName { get; set; }

        int Id { get; set; }

        string RaStamp { get; set; }
    }

    public interface IWDocument
    {
        int? DocumentFormat { get; set; }

        string DocumentImage { get; set; }

        string DocumentRef { get; set; }

        string DocumentText { get; set; }

        int? DocumentType { get; set; }

        int Id { get; set; }

        string RaStamp { get; set; }
    }

    public interface IWDocumentRef
    {
        string DocumentRef { get; set; }
    }

    /// <summary>
    /// Document and HeaderDocument nest whole document objects, and recipients are split into unit
    /// and user collections, with VMessageInfo holding the summary.
    /// </summary>
    public interface IWInfoMessage
    {
        WDocument Document { get; set; }

        WDocument HeaderDocument { get; set; }

        int Id { get; set; }

        string MessageTitel { get; set; }

        int? MessageType { get; set; }

        string RaStamp { get; set; }

        int? ShowIndex { get; set; }

        int ShowWeb { get; set; }

        string TimeCreated { get; set; }

        string TimePublishEnd { get; set; }

        string TimePublishStart { get; set; }

        ICollection<WVMessageUnit> VMessageUnits { get; set; }

        ICollection<WVMessageUser> VMessageUsers { get; set; }

        WVMessageInfo VMessageInfo { get; set; }

        string LastDateSigned { get; set; }

        int RemoveAfter { get; set; }

        bool Alternate { get; set; }
    }

    /// <summary>
    /// Message fields are combined with those of one unit (PkUnitNumber, Name, Type, IsPanel), so
    /// each object pairs a message with a single unit.
    /// </summary>
    public interface IWMessageSearchUnit
    {
        int PkMessage { get; set; }

        int MessageType { get; set; }

        string TimeCreated { get; set; }

        string TimePublishStart { get; set; }

        string TimePublishEnd { get; set; }

        string MessageTitel { get; set; }

        int ShowWeb { get; set; }

        bool IsPanel { get; set; }

        int PkUnitNumber { get; set; }

        string Name { get; set; }

        int Type { get; set; }

        WDocument Document { get; set; }

        WDocument HeaderDocument { get; set; }

        ICollection<WVMessageUnit> VMessageUnits { get; set; }

        ICollection<WVMessageUser> VMessageUsers { get; set; }

        WVMessageInfo VMessageInfo { get; set; }
    }

    public interface IWRaSystem
    {
        int Id { get; set; }

        string Name { get; set; }

        ICollection<WUnit> Units { get; set; }
    }

    /// <summary>
    /// Templates has the same element type as the owner, so templates can nest to any depth.
    /// </summary>
    public interface IWTemplate
    {
        int Id { get; set; }

        string Name { get; set; }

        string RaStamp { get; set; }

        int? Type { get; set; }

        ICollection<WTemplate> Templates { get; set; }

        int HasBooking { get; set; }

        int CardGroupType { get; set; }

        int CardType { get; set; }
    }

    public interface IWUnit
    {
        int? ConNumber { get; set; }

        int Id { get; set; }

        string Information { get; set; }

        string Name { get; set; }

        string RaStamp { get; set; }

        int? RaSystem { get; set; }

        int? State { get; set; }

        string Type { get; set; }
    }

    /// <summary>
    /// FkParent, FkChild and Child link users to one another, and the department, floor and group
    /// keys are nullable, so a user without them carries null.
    /// </summary>
    public interface IWUser
    {
        string Address { get; set; }

        string Email { get; set; }

        string FirstName { get; set; }

        int? FkDepartment { get; set; }

        int? FkFloor { get; set; }

        int? FkUserGroup { get; set; }

        int Id { get; set; }

        string LastName { get; set; }

        string Phone1 { get; set; }

        string Phone2 { get; set; }

        string Phone3 { get; set; }

        string PhoneConnectionText { get; set; }

        string RaStamp { get; set; }

        int Type { get; set; }

        string StartDate { get; set; }

        string EndDate { get; set; }

        int Status { get; set; }

        int? FkParent { get; set; }

        int? WebAccess { get; set; }

        string WebPassword { get; set; }

        ICollection<WCard> Cards { get; set; }

        WFloor Floor { get; set; }

        WUserGroup UserGroup { get; set; }

        WDepartment Department { get; set; }

        WUser Child { get; set; }

        bool HasBookingRight { get; set; }

        bool HasCardBooking { get; set; }

        int MessageCount { get; set; }

        bool HasDebit { get; set; }

        int? FkChild { get; set; }

        bool ShowRegister { get; set; }

        int? PeriodId { get; set; }

        string PeriodEndDate { get; set; }

        double Balance { get; set; }

        string LastCalc { get; set; }
    }

    /// <summary>
    /// RaStamp is the value the user group patch action compares against the stored row before it
    /// writes.
    /// </summary>
    public interface IWUserGroup
    {
        string GroupName { get; set; }

        int Id { get; set; }

        string RaStamp { get; set; }
    }

    /// <summary>
    /// Counts of users reading and signing, and of panels, sit beside flags describing the attached
    /// content.
    /// </summary>
    public interface IWVMessageInfo
    {
        int DataSize { get; set; }

        int UserTotal { get; set; }

        int UserRead { get; set; }

        int UserSigned { get; set; }

        int PanelTotal { get; set; }

        bool Active { get; set; }

        bool HasImage { get; set; }

        bool HasPdf { get; set; }
    }

    public interface IWVMessageUnit
    {
        int? FkMessage { get; set; }

        int Id { get; set; }

        string Name { get; set; }

        int Type { get; set; }

        bool IsPanel { get; set; }
    }

    public interface IWVMessageUser
    {
        string FirstName { get; set; }

        int? FkMessage { get; set; }

        int Id { get; set; }

        bool IsRead { get; set; }

        bool IsSigned { get; set; }

        string LastName { get; set; }

        int Status { get; set; }

        int Type { get; set; }
    }

    /// <summary>
    /// User holds one related user object, while Cards holds the group's cards.
    /// </summary>
    public interface IWZBookCardGroup
    {
        string CardGroupName { get; set; }

        ICollection<WCard> Cards { get; set; }

        int? CardType { get; set; }

        int Id { get; set; }

        string Name { get; set; }

        string RaStamp { get; set; }

        WUser User { get; set; }

        bool ShowBooked { get; set; }
    }

    #endregion API Objects

    #region Other

    /// <summary>
    /// Only UnitOk = 1 is named, so the default 0 and any other state value have no name here.
    /// </summary>
    public enum M5UnitState
    {
        UnitOk = 1
    }

    #endregion Other

}
