/*
 * Declares the connection wrapper around an IRcardService: connecting with a callback instance,
 * disconnecting, preparing requests and verifying responses. It also holds session values such as
 * access tokens, user number, web policy, client secret, language and application id.
 */
using System;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.DataObjects;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using SystemResources;

namespace DaldaLia.M5.RcardService.Proxy
{
    public interface IProxy
    {
        IRcardService Instance { get; }

        void Connect(string endPointAddress, IRcardServiceCallback callbackInstance, string identity);
        void ConnectUser(string endPointAddress, IRcardServiceCallback callbackInstance, string identity);
        void Disconnect();

        /// <summary>
        /// PrepareRequest returns the same request type it is given, so the prepared request can be
        /// passed straight on, and VerifyResponse also takes the request, so a response can be
        /// checked against what was sent.
        /// </summary>
        T PrepareRequest<T>(T request) where T : RequestBase;
        void VerifyResponse(ResponseBase response, RequestBase request);

        bool IsAlive { get; set; }

        string SessionAccessToken { get; set; }
        string UserAccessToken { get; set; }
        int PkUserNumber { get; set; }
        string WebPolicy { get; set; }
        int PasswordExpired { get; set; }
        string ClientSecret { get; set; }
        string ClientInfo { get; set; }
        M5Application ApplicationId { get; set; }
        int Language { get; set; }
    }
}
