/*
 * Declares web-facing operations: time and attendance reports returned as strings, card and
 * message unit searches returned as QueryObject pages, and camping bookings and transactions
 * returning int codes. It also covers card PIN and web password changes, random tokens, API secret
 * checks and polling of async server events.
 */
using System;
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract.DataObjects;
using DaldaLia.M5.RcardModel;
using SystemResources;

namespace DaldaLia.M5.RcardService.Proxy
{
    public interface IWebProvider
    {
        /// <summary>
        /// parentDepartmentId is nullable and defaults to null, so callers may leave it out.
        /// </summary>
        string Web_Id06_TimeSum(int domain, DateTime startTime, DateTime endTime, int? parentDepartmentId = null);
        string Web_Id06_AttendanceList(int domain);
        string Web_Id06_CompanyList(int domain, int? parentDepartmentId = null);
        void Web_Id06_SubscribeToAttendanceEvents();
        void Web_Id06_UnSubscribeToAttendanceEvents();
        ulong GetAttendanceRevision();
        /// <summary>
        /// page defaults to 0 and pageSize to 1000, so a call without them asks for page 0 with a
        /// size of 1000.
        /// </summary>
        QueryObject ElsWebAdmin_SearchCard(string sqlInject, int page = 0, int pageSize = 1000);
        QueryObject ElsWebAdmin_SearchMessageUnit(string sqlInject, int page = 0, int pageSize = 1000);
        int AddExtraBooking(int userId);
        int CampingCheckIn(int fkUser, string startTime);
        int CampingCalculate(int pkPeriod, string endTime);
        int CampingCheckOut(int pkPeriod, string endTime);
        int CampingClear(int pkPeriod);
        int CampingDelete(int pkPeriod);
        int CampingLoadBalance(int fkUser, string time, string text, double sum);
        int CampingCreateTransaction(int fkUser, string time, string text, double sum);
        int SendPreBookings(string units);
        string GetUnitStatesToString(int unit);
        string GetFENVATIAAccessLicUnits();
        void SubscribeToAsyncEvents();
        void UnsubscribeToAsyncEvents();
        /// <summary>
        /// Async events come back as a list from this call, unlike the event members of IProvider,
        /// and SubscribeToAsyncEvents and UnsubscribeToAsyncEvents come as a matching pair.
        /// </summary>
        List<AsyncServerEvent> GetAsyncEvents();
        int ChangeWebUserPassword(string webUser, string secType, string cryptData);
        int ChangeCardPin(int PkCard, string PinOld, string PinNew);
        int CheckPinPolicy(string PinCode);
        string GenerateRandomToken(int length);
        int ValidateApiSecret(string apikey);
    }
}
