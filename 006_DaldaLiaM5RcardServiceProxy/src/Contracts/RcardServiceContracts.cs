/*
 * Declares the WCF service contracts for the web operations, grouped into four interfaces. Every
 * operation takes a DefaultRequest and returns a DefaultResponse. Arguments therefore travel as
 * named DataClass entries in Parameters, and results come back untyped in Data. A caller has to
 * know, for each operation, which keys to fill and what type to cast Data to.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardServiceContracts
{
    /// <summary>
    /// General web operations. Each takes its arguments in DefaultRequest.Parameters and answers
    /// its result in DefaultResponse.Data.
    /// </summary>
    [ServiceContract]
    public interface IGeneralService
    {
        /// <summary>
        /// With default OperationContract settings, each operation's action is built from the
        /// interface and method names, so renaming a method changes what clients must call.
        /// </summary>
        [OperationContract]
        DefaultResponse AddExtraBooking(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingCheckIn(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingCalculate(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingCheckOut(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingClear(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingDelete(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingLoadBalance(DefaultRequest request);

        [OperationContract]
        DefaultResponse CampingCreateTransaction(DefaultRequest request);

        [OperationContract]
        DefaultResponse SendPreBookings(DefaultRequest request);

        [OperationContract]
        DefaultResponse GetUnitStatesToString(DefaultRequest request);

        [OperationContract]
        DefaultResponse GetFENVATIAAccessLicUnits(DefaultRequest request);

        [OperationContract]
        DefaultResponse SubscribeToAsyncEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse UnsubscribeToAsyncEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse GetAsyncEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse ChangeWebUserPassword(DefaultRequest request);

        [OperationContract]
        DefaultResponse ChangeCardPin(DefaultRequest request);

        [OperationContract]
        DefaultResponse CheckPinPolicy(DefaultRequest request);

        [OperationContract]
        DefaultResponse GenerateRandomToken(DefaultRequest request);

        [OperationContract]
        DefaultResponse ValidateApiSecret(DefaultRequest request);
    }

    /// <summary>
    /// ELS web administration searches; Data answers a QueryObject.
    /// </summary>
    [ServiceContract]
    public interface IElsWebAdminService
    {
        /// <summary>
        /// The contract types Data as object, so the QueryObject returned there has to be among
        /// ContractKnownTypes.Types, which DefaultResponse registers, or the answer cannot be
        /// serialized.
        /// </summary>
        [OperationContract]
        DefaultResponse ElsWebAdmin_SearchCard(DefaultRequest request);

        [OperationContract]
        DefaultResponse ElsWebAdmin_SearchMessageUnit(DefaultRequest request);
    }

    /// <summary>
    /// ID06 attendance reports; Data answers JSON text.
    /// </summary>
    [ServiceContract]
    public interface IId06Service
    {
        /// <summary>
        /// The JSON result arrives as a string in Data, so a caller casts it and parses it itself.
        /// </summary>
        [OperationContract]
        DefaultResponse Id06_TimeSum(DefaultRequest request);

        [OperationContract]
        DefaultResponse Id06_AttendanceList(DefaultRequest request);

        [OperationContract]
        DefaultResponse Id06_CompanyList(DefaultRequest request);

        [OperationContract]
        DefaultResponse Id06_SubscribeToAttendanceList(DefaultRequest request);

        [OperationContract]
        DefaultResponse Id06_UnSubscribeToAttendanceList(DefaultRequest request);
    }

    /// <summary>
    /// Attendance data; GetAttendanceRevision answers a ulong in Data.
    /// </summary>
    [ServiceContract]
    public interface IAttendanceService
    {
        /// <summary>
        /// The ulong revision travels boxed in the object member Data, so a caller must unbox it as
        /// ulong; unboxing it as any other integer type throws.
        /// </summary>
        [OperationContract]
        DefaultResponse GetAttendanceRevision(DefaultRequest request);
    }
}
