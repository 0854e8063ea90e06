using System;
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using SystemResources;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// Asks for a session token (GetToken) or a user token (GetUserToken).
    /// </summary>
    [DataContract]
    public class TokenRequest : RequestBase
    {
    }

    /// <summary>
    /// The token handed out, with the application and language it was issued for; a user token
    /// also carries the user's key, web policy, password expiry and the client's secret and info.
    /// </summary>
    [DataContract]
    public class TokenResponse : ResponseBase
    {
        [DataMember]
        public string AccessToken { get; set; }

        [DataMember]
        public M5Application ApplicationId { get; set; }

        [DataMember]
        public int Language { get; set; }

        [DataMember]
        public int PkUser { get; set; }

        [DataMember]
        public string WebPolicy { get; set; }

        [DataMember]
        public int PasswordExpired { get; set; }

        [DataMember]
        public string ClientSecret { get; set; }

        [DataMember]
        public string ClientInfo { get; set; }
    }

    /// <summary>
    /// Operator logon (user name and password), web user logon (WebUser/WebPass or SecType), or
    /// reuse of an existing session (IsReusingExistingLogon with its guid).
    /// </summary>
    [DataContract]
    public class LogonRequest : RequestBase
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public RcardSystemTransferObject RcardSystem { get; set; }

        [DataMember]
        public int Language { get; set; }

        [DataMember]
        public string WebUser { get; set; }

        [DataMember]
        public string WebPass { get; set; }

        [DataMember]
        public string SecType { get; set; }

        [DataMember]
        public bool IsReusingExistingLogon { get; set; }

        [DataMember]
        public string GuidOfExistingSession { get; set; }
    }

    [DataContract]
    public class LogonResponse : ResponseBase
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string SystemName { get; set; }

        [DataMember]
        public int PkUser { get; set; }

        [DataMember]
        public string WebPolicy { get; set; }

        [DataMember]
        public int PasswordExpired { get; set; }

        /// <summary>
        /// Start value of the security exchange of a LogonUserEx.
        /// </summary>
        [DataMember]
        public string SecStart { get; set; }

        /// <summary>
        /// The token a LogonUserEx session uses from then on.
        /// </summary>
        [DataMember]
        public string SecPass { get; set; }
    }

    [DataContract]
    public class LogoffRequest : RequestBase
    {
    }

    [DataContract]
    public class ServiceVersionRequest : RequestBase
    {
    }

    [DataContract]
    public class ServiceVersionResponse : ResponseBase
    {
        [DataMember]
        public Version ServiceVersion { get; set; }
    }

    [DataContract]
    public class RcardSystemResponse : ResponseBase
    {
        [DataMember]
        public RcardSystemTransferObject[] RCardSystems { get; set; }
    }

    /// <summary>
    /// Reads (GetCacheData) or writes (SetCacheData) one value of the server's key/value cache.
    /// </summary>
    [DataContract]
    public class CacheRequest : RequestBase
    {
        [DataMember]
        public string CacheKey { get; set; }

        [DataMember]
        public string CacheValue { get; set; }
    }

    [DataContract]
    public class CacheResponse : ResponseBase
    {
        [DataMember]
        public string CacheValue { get; set; }
    }

    [DataContract]
    public class SecurityPermissionRequest : RequestBase
    {
        [DataMember]
        public ApplicationFeature Feature { get; set; }
    }

    [DataContract]
    public class SecurityPermissionResponse : ResponseBase
    {
        [DataMember]
        public SecurityPermissionTransferObject Permission { get; set; }
    }

    /// <summary>
    /// The server's info string (licence and settings, parsed by the proxy's ServerInfo) and the
    /// name of the system logged on to.
    /// </summary>
    [DataContract]
    public class ServerInfoResponse : ResponseBase
    {
        [DataMember]
        public ServerInfoData ServerInfo { get; set; }

        [DataMember]
        public string SystemName { get; set; }
    }

    [DataContract]
    public class ServerInfoData
    {
        [DataMember]
        public string ServerInfo { get; set; }
    }

    [DataContract]
    public class SystemTimeResponse : ResponseBase
    {
        [DataMember]
        public DateTime SystemTime { get; set; }
    }
}
