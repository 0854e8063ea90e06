using System.Runtime.Serialization;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

namespace DaldaLia.M5.RcardService.MessageBase
{
    /// <summary>
    /// How the service answered a request. Only Success passes the proxy's VerifyResponse.
    /// </summary>
    [DataContract]
    public enum MessageResponseType
    {
        [EnumMember] Unknown = 0,
        [EnumMember] Success = 1,
        [EnumMember] OK = 2,
        [EnumMember] Failure = 3
    }

    /// <summary>
    /// Common part of every request: a unique id (echoed back as the response's CorrelationId),
    /// the session or user token and the calling application.
    /// </summary>
    [DataContract]
    public abstract class RequestBase
    {
        [DataMember]
        public string RequestId { get; set; }

        [DataMember]
        public string AccessToken { get; set; }

        [DataMember]
        public M5Application ApplicationId { get; set; }

        [DataMember]
        public string ClientSecret { get; set; }

        [DataMember]
        public string ClientInfo { get; set; }
    }

    /// <summary>
    /// Common part of every response.
    /// </summary>
    [DataContract]
    public abstract class ResponseBase
    {
        [DataMember]
        public string CorrelationId { get; set; }

        [DataMember]
        public MessageResponseType MessageResponse { get; set; }

        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Full name of the exception type that made the call fail, if any.
        /// </summary>
        [DataMember]
        public string ExceptionType { get; set; }
    }
}
