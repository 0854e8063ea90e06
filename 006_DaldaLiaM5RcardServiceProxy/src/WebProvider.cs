/*
 * Turns typed calls into request and response exchanges with a remote service reached through an
 * injected IProxy. Every method runs the same sequence. It builds a DefaultRequest, adds named
 * DataClass parameters, and passes the request through PrepareRequest, keeping the returned
 * instance. It then casts the proxy's Instance to the service interface that owns the operation,
 * invokes it, and hands both response and request to VerifyResponse. Last, it casts or parses
 * response.Data into the return type. The class keeps no state other than the proxy.
 */
using System;
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract.DataObjects;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardServiceContracts;
using DaldaLia.M5.RcardService.Proxy.Annotations;
using Newtonsoft.Json;

namespace DaldaLia.M5.RcardService.Proxy
{

    public class WebProvider : IWebProvider
    {
        /// <summary>
        /// Only shared state. Every method reads Instance again on each call, so whatever object
        /// the proxy exposes at that moment receives the request.
        /// </summary>
        private readonly IProxy _serviceProxy;

        public WebProvider(IProxy serviceProxy)
        {
            _serviceProxy = serviceProxy;
        }

        /// <summary>
        /// Sends the reporting window and domain as named parameters and returns the service's
        /// result text unparsed. The trailing comment marks that text as JSON.
        /// </summary>
        public string Web_Id06_TimeSum(int domain, DateTime startTime, DateTime endTime, int? parentDepartmentId = null)
        {
            var request = new DefaultRequest();
            // The "yyyyMMdd" format keeps eight digits, year then month then day, and drops the
            // time of day. An end time of 23:59 therefore sends only its calendar day, and the
            // service sees whole days.
            request.Parameters.Add("starttime", new DataClass { Data = startTime.ToString("yyyyMMdd") });
            request.Parameters.Add("endtime", new DataClass { Data = endTime.ToString("yyyyMMdd") });
            request.Parameters.Add("domain", new DataClass { Data = domain });
            // The "parent" key is added even when parentDepartmentId is null. In that case the
            // DataClass carries a null Data value rather than the key being left out.
            request.Parameters.Add("parent", new DataClass { Data = parentDepartmentId });
            // PrepareRequest returns the request to use, and the local is replaced with it. The
            // later call and the VerifyResponse check both receive that returned instance, not the
            // one built above.
            request = _serviceProxy.PrepareRequest(request);

            // The cast to IId06Service throws InvalidCastException if the proxy's Instance does
            // not implement that interface. The same holds for every other interface cast in this
            // class.
            var response = ((IId06Service)_serviceProxy.Instance).Id06_TimeSum(request);
            // Verification runs before Data is read, so Data is only cast after VerifyResponse
            // returns normally.
            _serviceProxy.VerifyResponse(response, request);
            // A reference cast to string yields null when Data is null. It throws if Data holds
            // any other type.
            return (string)response.Data; //json
        }

        public string Web_Id06_AttendanceList(int domain)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("domain", new DataClass { Data = domain });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IId06Service)_serviceProxy.Instance).Id06_AttendanceList(request);
            _serviceProxy.VerifyResponse(response, request);
            return (string)response.Data; //json
        }

        /// <summary>
        /// Same parameter handling as Web_Id06_TimeSum without the dates. A null parentDepartmentId
        /// is sent as a null "parent" value.
        /// </summary>
        public string Web_Id06_CompanyList(int domain, int? parentDepartmentId = null)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("domain", new DataClass { Data = domain });
            request.Parameters.Add("parent", new DataClass { Data = parentDepartmentId });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IId06Service)_serviceProxy.Instance).Id06_CompanyList(request);
            _serviceProxy.VerifyResponse(response, request);
            return (string)response.Data; //json
        }

        /// <summary>
        /// Sends no parameters and reads a numeric revision from a different service interface,
        /// IAttendanceService.
        /// </summary>
        public ulong GetAttendanceRevision()
        {
            var request = new DefaultRequest();
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IAttendanceService)_serviceProxy.Instance).GetAttendanceRevision(request);
            _serviceProxy.VerifyResponse(response, request);
            // Unboxing needs Data to be a boxed ulong exactly. A boxed int or long, or a null,
            // throws instead of converting.
            return (ulong)response.Data;
        }

        /// <summary>
        /// Returns nothing. The response is checked by VerifyResponse and its Data is never read,
        /// so that check is the only sign the subscription succeeded.
        /// </summary>
        public void Web_Id06_SubscribeToAttendanceEvents()
        {
            var request = new DefaultRequest();
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IId06Service)_serviceProxy.Instance).Id06_SubscribeToAttendanceList(request);
            _serviceProxy.VerifyResponse(response, request);
        }

        public void Web_Id06_UnSubscribeToAttendanceEvents()
        {
            var request = new DefaultRequest();
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IId06Service)_serviceProxy.Instance).Id06_UnSubscribeToAttendanceList(request);
            _serviceProxy.VerifyResponse(response, request);
        }

        public QueryObject ElsWebAdmin_SearchCard(string sqlInject, int page = 0, int pageSize = 1000)
        {
            var request = new DefaultRequest();
            // A null search text becomes an empty string, so the "sqlinject" parameter always
            // holds a non-null string.
            request.Parameters.Add("sqlinject", new DataClass { Data = sqlInject ?? "" });
            request.Parameters.Add("page", new DataClass { Data = page });
            // With the defaults, a call with only the search text sends page 0 and pagesize 1000.
            request.Parameters.Add("pagesize", new DataClass { Data = pageSize });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IElsWebAdminService)_serviceProxy.Instance).ElsWebAdmin_SearchCard(request);
            _serviceProxy.VerifyResponse(response, request);
            // The paged result comes back as a QueryObject, cast by reference. A null Data value
            // gives null.
            return (QueryObject)response.Data;
        }

        public QueryObject ElsWebAdmin_SearchMessageUnit(string sqlInject, int page = 0, int pageSize = 1000)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("sqlinject", new DataClass { Data = sqlInject ?? "" });
            request.Parameters.Add("page", new DataClass { Data = page });
            request.Parameters.Add("pagesize", new DataClass { Data = pageSize });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IElsWebAdminService)_serviceProxy.Instance).ElsWebAdmin_SearchMessageUnit(request);
            _serviceProxy.VerifyResponse(response, request);
            return (QueryObject)response.Data;
        }

        /// <summary>
        /// Sends the user id and returns the service's integer result.
        /// </summary>
        public int AddExtraBooking(int userId)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("userid", new DataClass { Data = userId });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).AddExtraBooking(request);
            _serviceProxy.VerifyResponse(response, request);
            // Unboxing needs Data to be a boxed int. Any other numeric type or a null throws. The
            // same holds for every (int) cast below.
            return (int)response.Data;
        }

        /// <summary>
        /// The start time is passed through as the caller's string, without the date formatting
        /// used for the Id06 calls.
        /// </summary>
        public int CampingCheckIn(int fkUser, string startTime)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("fkuser", new DataClass { Data = fkUser });
            request.Parameters.Add("starttime", new DataClass { Data = startTime });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).CampingCheckIn(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        /// <summary>
        /// Takes the same parameters as CampingCheckOut. Only the service operation invoked
        /// differs.
        /// </summary>
        public int CampingCalculate(int pkPeriod, string endTime)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("pkperiod", new DataClass { Data = pkPeriod });
            request.Parameters.Add("endtime", new DataClass { Data = endTime });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).CampingCalculate(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        public int CampingCheckOut(int pkPeriod, string endTime)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("pkperiod", new DataClass { Data = pkPeriod });
            request.Parameters.Add("endtime", new DataClass { Data = endTime });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).CampingCheckOut(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        public int CampingClear(int pkPeriod)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("pkperiod", new DataClass { Data = pkPeriod });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).CampingClear(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        public int CampingDelete(int pkPeriod)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("pkperiod", new DataClass { Data = pkPeriod });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).CampingDelete(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        /// <summary>
        /// Shares its parameter set with CampingCreateTransaction, so the operation called is the
        /// only difference. The sum is sent as a double.
        /// </summary>
        public int CampingLoadBalance(int fkUser, string time, string text, double sum)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("fkuser", new DataClass { Data = fkUser });
            request.Parameters.Add("time", new DataClass { Data = time });
            request.Parameters.Add("text", new DataClass { Data = text });
            request.Parameters.Add("sum", new DataClass { Data = sum });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).CampingLoadBalance(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        public int CampingCreateTransaction(int fkUser, string time, string text, double sum)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("fkuser", new DataClass { Data = fkUser });
            request.Parameters.Add("time", new DataClass { Data = time });
            request.Parameters.Add("text", new DataClass { Data = text });
            request.Parameters.Add("sum", new DataClass { Data = sum });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).CampingCreateTransaction(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        /// <summary>
        /// The units string is forwarded as given.
        /// </summary>
        public int SendPreBookings(string units)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("units", new DataClass { Data = units });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).SendPreBookings(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        public string GetUnitStatesToString(int unit)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("unit", new DataClass { Data = unit });

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).GetUnitStatesToString(request);
            _serviceProxy.VerifyResponse(response, request);
            return (string)response.Data;
        }

        /// <summary>
        /// Sends no parameters of its own. The request holds only what PrepareRequest adds.
        /// </summary>
        public string GetFENVATIAAccessLicUnits()
        {
            var request = new DefaultRequest();

            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).GetFENVATIAAccessLicUnits(request);
            _serviceProxy.VerifyResponse(response, request);
            return (string)response.Data;
        }

        public void SubscribeToAsyncEvents()
        {
            // Same sequence as the other methods in a shorter form. The new request goes straight
            // into PrepareRequest because it carries no parameters.
            DefaultRequest request = _serviceProxy.PrepareRequest(new DefaultRequest());
            DefaultResponse response = ((IGeneralService)_serviceProxy.Instance).SubscribeToAsyncEvents(request);
            _serviceProxy.VerifyResponse(response, request);
        }

        public void UnsubscribeToAsyncEvents()
        {
            DefaultRequest request = _serviceProxy.PrepareRequest(new DefaultRequest());
            DefaultResponse response = ((IGeneralService)_serviceProxy.Instance).UnsubscribeToAsyncEvents(request);
            _serviceProxy.VerifyResponse(response, request);
        }

        public List<AsyncServerEvent> GetAsyncEvents()
        {
            DefaultRequest request = _serviceProxy.PrepareRequest(new DefaultRequest());
            DefaultResponse response = ((IGeneralService)_serviceProxy.Instance).GetAsyncEvents(request);
            _serviceProxy.VerifyResponse(response, request);
            // Data is read as a JSON string and deserialized by Json.NET into a list of
            // AsyncServerEvent. JSON text consisting of null yields a null list rather than an
            // empty one.
            return JsonConvert.DeserializeObject<List<AsyncServerEvent>>((string)response.Data);
        }

        /// <summary>
        /// Forwards the user, security type and data strings unchanged. No transformation is
        /// applied to them in this class.
        /// </summary>
        public int ChangeWebUserPassword(string webUser, string secType, string cryptData)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("webuser", new DataClass { Data = webUser });
            request.Parameters.Add("sectype", new DataClass { Data = secType });
            request.Parameters.Add("cryptdata", new DataClass { Data = cryptData });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).ChangeWebUserPassword(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        public int ChangeCardPin(int PkCard, string PinOld, string PinNew)
        {
            var request = new DefaultRequest();
            // These keys use the same casing as the parameter names ("PkCard", "PinOld",
            // "PinNew"), while most other methods use lowercase keys. CheckPinPolicy follows the
            // same pattern.
            request.Parameters.Add("PkCard", new DataClass { Data = PkCard });
            request.Parameters.Add("PinOld", new DataClass { Data = PinOld });
            request.Parameters.Add("PinNew", new DataClass { Data = PinNew });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).ChangeCardPin(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        public int CheckPinPolicy(string PinCode)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("PinCode", new DataClass { Data = PinCode });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).CheckPinPolicy(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

        /// <summary>
        /// The requested length is sent as an int, and the token comes back as a string.
        /// </summary>
        public string GenerateRandomToken(int length)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("length", new DataClass { Data = length });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).GenerateRandomToken(request);
            _serviceProxy.VerifyResponse(response, request);
            return (string)response.Data;
        }

        /// <summary>
        /// Sends the key under "apikey" and returns the service's integer result.
        /// </summary>
        public int ValidateApiSecret(string apikey)
        {
            var request = new DefaultRequest();
            request.Parameters.Add("apikey", new DataClass { Data = apikey });
            request = _serviceProxy.PrepareRequest(request);

            var response = ((IGeneralService)_serviceProxy.Instance).ValidateApiSecret(request);
            _serviceProxy.VerifyResponse(response, request);
            return (int)response.Data;
        }

    }
}
