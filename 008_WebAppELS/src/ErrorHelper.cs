/*
 * Builds the API's error answers: GetErrorResponse fills an errormessage body with the numeric
 * code, the code's enum name as friendly message and the optional reject list and texts, logs it
 * unless the code is Ok, and sends it as UTF-8 JSON through SerializationHelper.ToJson.
 * GetStatusCode picks the HTTP status that goes with the code. The Models namespace gives the
 * NotUnique reject number again, as a ushort constant and as a ModelErrorCode value, for code that
 * fills reject.code directly.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using log4net;

namespace WebAppELS
{
    /// <summary>
    /// Builds the error answers of the API: an errormessage body with the code and the HTTP status
    /// that fits it.
    /// </summary>
    public static class ErrorHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ErrorHelper));

        // The number is sent to the client as errormessage.errorcode.
        public enum errorcode : ushort
        {
            Ok = 0,
            AccessTokenInvalid = 1,
            InputInvalid = 2,
            QueryStringInvalid = 3,
            ValidationFailed = 4,
            InputDuplicate = 5,
            TimeStampInvalid = 6,
            ObjectNotExists = 7,
            ObjectExists = 8,
            ObjectIdExists = 9,
            DbError = 10,
            OtherError = 11,
            CentralOffline = 12,
            ServerConfigInvalid = 13,
            TranslationConfigInvalid = 14,
            UserPasswordInvalid = 15,
            /// <summary>
            /// DbError, OtherError, ServerConfigInvalid and TranslationConfigInvalid have no case
            /// of their own in GetStatusCode and so are answered with 500.
            /// </summary>
            LoginsExceeded = 16
        }

        // The number is sent to the client as reject.code.
        public enum rejectcode : ushort
        {
            Required = 1,
            TooSmall = 2,
            TooBig = 3,
            Invalid = 4,
            Conflict = 5,
            NotUnique = 6
        }

        /// <summary>
        /// Several codes share one status, so a client has to read errorcode to tell them apart:
        /// TimeStampInvalid and InputDuplicate both give 409 Conflict, and any code without a case,
        /// such as DbError, falls to 500 InternalServerError.
        /// </summary>
        private static HttpStatusCode GetStatusCode(errorcode code)
        {
            switch (code)
            {
                case errorcode.Ok:
                    return HttpStatusCode.OK;
                case errorcode.AccessTokenInvalid:
                case errorcode.UserPasswordInvalid:
                    return HttpStatusCode.Unauthorized;
                case errorcode.LoginsExceeded:
                    return HttpStatusCode.Forbidden;
                case errorcode.ObjectNotExists:
                    return HttpStatusCode.NotFound;
                case errorcode.ObjectExists:
                case errorcode.ObjectIdExists:
                case errorcode.InputDuplicate:
                case errorcode.TimeStampInvalid:
                    return HttpStatusCode.Conflict;
                case errorcode.InputInvalid:
                case errorcode.QueryStringInvalid:
                case errorcode.ValidationFailed:
                    return HttpStatusCode.BadRequest;
                case errorcode.CentralOffline:
                    return HttpStatusCode.ServiceUnavailable;
                default:
                    return HttpStatusCode.InternalServerError;
            }
        }

        /// <summary>
        /// For example, ObjectNotExists with no further arguments gives status 404 and the body
        /// fields errorcode 7 and friendlymessage "ObjectNotExists", with empty developer and info
        /// texts; when rejects is null, the body's reject is null as well.
        /// </summary>
        public static HttpResponseMessage GetErrorResponse(errorcode code, ICollection<reject> rejects = null, string developermessage = "", string moreinfo = "")
        {
            var body = new errormessage
            {
                errorcode = (ushort)code,
                friendlymessage = code.ToString(),
                developermessage = developermessage,
                moreinfo = moreinfo,
                reject = rejects
            };
            // Ok answers go out without a log line; every other code is logged at Info level, not
            // as an error.
            if (code != errorcode.Ok)
                Log.Info(body.ToString());

            return new HttpResponseMessage(GetStatusCode(code))
            {
                Content = new StringContent(SerializationHelper.ToJson(body), Encoding.UTF8, "application/json")
            };
        }
    }
}

namespace WebAppELS.Models
{
    /// <summary>
    /// The reject codes as plain numbers, for code that fills reject.code directly.
    /// </summary>
    public static class rejectcode
    {
        /// <summary>
        /// The value is 6, taken from the ErrorHelper enum so the two numbers cannot drift apart.
        /// </summary>
        public const ushort NotUnique = (ushort)ErrorHelper.rejectcode.NotUnique;
    }

    public enum ModelErrorCode
    {
        /// <summary>
        /// Same number, 6, as an int-based enum value.
        /// </summary>
        NotUnique = (int)ErrorHelper.rejectcode.NotUnique
    }
}
