/*
 * Checks the client proxy's request stamping and response checking, and also the server
 * certificate validator. PrepareRequest copies the proxy's credentials and a fresh request id onto
 * a request, and VerifyResponse then checks a response against that request, so each verification
 * test first prepares its request on the same proxy. The certificate test reads the validator's
 * outcome from static members after each Validate call.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Proxy;
using Xunit;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

namespace Proxy.Tests
{
    public class ProxyTests
    {
        /// <summary>
        /// Distinct values in every credential field let each one be traced to the request field it
        /// lands in. The constructor arguments are null.
        /// </summary>
        private static DaldaLia.M5.RcardService.Proxy.Proxy NewProxy() =>
            new DaldaLia.M5.RcardService.Proxy.Proxy(null, null) { SessionAccessToken = "session", ClientSecret = "secret", ClientInfo = "info", ApplicationId = M5Application.ElsWebAdmin };

        [Theory]
        [InlineData("user", "user")]
        [InlineData("", "session")]
        public void PrepareRequest_StampsRequestWithUserTokenElseSessionToken(string userToken, string expectedToken)
        {
            var proxy = NewProxy();
            // An empty user token counts as absent; the second data row expects the session token
            // in its place.
            proxy.UserAccessToken = userToken;

            // Two requests from one proxy show that the request id is generated on each call
            // rather than stored once.
            var first = proxy.PrepareRequest(new DefaultRequest());
            var second = proxy.PrepareRequest(new DefaultRequest());

            Assert.Equal(expectedToken, first.AccessToken);
            Assert.Equal(M5Application.ElsWebAdmin, first.ApplicationId);
            Assert.Equal("secret", first.ClientSecret);
            Assert.Equal("info", first.ClientInfo);
            Assert.False(string.IsNullOrEmpty(first.RequestId));
            Assert.NotEqual(first.RequestId, second.RequestId);
        }

        [Theory]
        [InlineData(true, MessageResponseType.Success, null)]
        [InlineData(false, MessageResponseType.Success, "RequestId and CorrelationId do not match.")]
        [InlineData(true, MessageResponseType.Failure, "Not logged on")]
        public void VerifyResponse_AcceptsOnlyMatchingSuccessfulResponse(bool sameId, MessageResponseType type, string expectedError)
        {
            var proxy = NewProxy();
            var request = proxy.PrepareRequest(new DefaultRequest());
            // Message and ExceptionType are set in every row, but only the failing rows expect
            // them to surface.
            var response = new DefaultResponse
            {
                CorrelationId = sameId ? request.RequestId : Guid.NewGuid().ToString(),
                MessageResponse = type,
                Message = "Not logged on",
                ExceptionType = "System.UnauthorizedAccessException"
            };

            // Record.Exception returns null when nothing is thrown, which lets one test body cover
            // both passing and failing rows.
            var ex = Record.Exception(() => proxy.VerifyResponse(response, request));

            if (expectedError == null)
            {
                Assert.Null(ex);
                return;
            }
            // Both failing rows expect an ApplicationException that carries the response's
            // exception type under the "ExceptionTypeString" key. The mismatch row expects the
            // fixed mismatch message even though its response type is Success.
            var appEx = Assert.IsType<ApplicationException>(ex);
            Assert.Equal(expectedError, appEx.Message);
            Assert.Equal("System.UnauthorizedAccessException", appEx.Data["ExceptionTypeString"]);
        }

        [Fact]
        public void VerifyResponse_RejectsMissingResponse()
        {
            var proxy = NewProxy();
            // A null response is rejected with ArgumentNullException rather than with an
            // ApplicationException.
            Assert.Throws<ArgumentNullException>(() => proxy.VerifyResponse(null, proxy.PrepareRequest(new DefaultRequest())));
        }

        // DER certificates made for these tests (RSA 1024): a self-signed one valid 2020-2099, the
        // same key self-signed for 2000 only, and one issued by an unknown CA.
        private const string SelfSigned = "MIIBtzCCASCgAwIBAgIUSP0iYKsdtE0OlgTH4HHAuDXPsTgwDQYJKoZIhvcNAQELBQAwFzEVMBMGA1UEAwwMcmNhcmQtc2VydmVyMCAXDTIwMDEwMTAwMDAwMFoYDzIwOTkwMTAxMDAwMDAwWjAXMRUwEwYDVQQDDAxyY2FyZC1zZXJ2ZXIwgZ8wDQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBAJ9ceIJcPc07YSYq+Rjch9UZJbXAF82497A9+vqxrqJzyKQuwzkedSmK/FPyirbB4TPMWmGAQ5SmuiOUY2yYnOziTwOiCXa6KyWW5wzVh1V/ALRM4SXqSqArfpRE/sL1WVWeIQNDlXZWOF68tVpLSJ8ymY/323EcItFezk3ZrLjBAgMBAAEwDQYJKoZIhvcNAQELBQADgYEAF2bt24QSa3SdFUmEn6B2n4cOUQRzBcMIxjZDumQrh70qbfSXAxvBFdFFxhguAGORxJo8MFVXeSLiC6UFUNjvxezpVPgK4ijAAbeH2P1mYUBcB8MjFqDFsi+ghGn/fSD6VizOd9QvQYRoZaHXDiokFGi079SFDd1nw6GIbwk5n08=";
        private const string Expired = "MIIBtTCCAR6gAwIBAgIUSYLffC0ZdfKQ+QGhwEMJ6lMI0PYwDQYJKoZIhvcNAQELBQAwFzEVMBMGA1UEAwwMcmNhcmQtc2VydmVyMB4XDTAwMDEwMTAwMDAwMFoXDTAxMDEwMTAwMDAwMFowFzEVMBMGA1UEAwwMcmNhcmQtc2VydmVyMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCfXHiCXD3NO2EmKvkY3IfVGSW1wBfNuPewPfr6sa6ic8ikLsM5HnUpivxT8oq2weEzzFphgEOUprojlGNsmJzs4k8Dogl2uisllucM1YdVfwC0TOEl6kqgK36URP7C9VlVniEDQ5V2VjhevLVaS0ifMpmP99txHCLRXs5N2ay4wQIDAQABMA0GCSqGSIb3DQEBCwUAA4GBADFL6CKrhbOnNdMpACEiROQrQRiSJU47oZWHbzHSz11VsnlOc+CaV46ecxvkx4AmpeiV/RwKmWOeNHIdb/cgvefK64fLXAHJi8aySF4lxI4nM5H4ahAOXxStwP/vDOH2Rwh1IojL+GvKxHfGSV7Fw6uK+yMbEsIXIgUepzu+Uczv";
        private const string Untrusted = "MIIBtTCCAR6gAwIBAgIUWn/HL45St1A6rEQ1RRnNOtKvbo4wDQYJKoZIhvcNAQELBQAwFTETMBEGA1UEAwwKdW5rbm93bi1jYTAgFw0yMDAxMDEwMDAwMDBaGA8yMDk5MDEwMTAwMDAwMFowFzEVMBMGA1UEAwwMcmNhcmQtc2VydmVyMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCfXHiCXD3NO2EmKvkY3IfVGSW1wBfNuPewPfr6sa6ic8ikLsM5HnUpivxT8oq2weEzzFphgEOUprojlGNsmJzs4k8Dogl2uisllucM1YdVfwC0TOEl6kqgK36URP7C9VlVniEDQ5V2VjhevLVaS0ifMpmP99txHCLRXs5N2ay4wQIDAQABMA0GCSqGSIb3DQEBCwUAA4GBAEPiMn3ThFT/QuOXmrufv1pDjBnxTmofCmb7psh11a9t9gzYXEoklsa4xLn0+peSR4Hw8TCOcgBge6IgsEC8nKuoAsEN2jisW+Iyxq4OaJPltt+4amyKUbW8wgkdrtffzOYZMi1kuQJ5FdtRMUWQK/t2OxoMu3V2XEpZ0dEgO4V+";

        [Theory]
        [InlineData(SelfSigned, null, CertificateValidationResult.SelfSigned)]
        [InlineData(Expired, "SecurityTokenException", CertificateValidationResult.Invalid)]
        [InlineData(Untrusted, "SecurityTokenValidationException", CertificateValidationResult.Invalid)]
        [InlineData(null, "ArgumentNullException", CertificateValidationResult.Invalid)]
        public void CertificateValidator_AcceptsOnlyChainTrustedOrCurrentSelfSigned(string certificate, string expectedError, CertificateValidationResult expectedResult)
        {
            // The null row passes a null certificate straight to Validate.
            var cert = certificate == null ? null : new X509Certificate2(Convert.FromBase64String(certificate));

            var ex = Record.Exception(() => new FenvatiaCertificateValidator().Validate(cert));

            // ex?.GetType().Name is null when Validate returns normally, which matches the null
            // expected error of the self-signed row.
            Assert.Equal(expectedError, ex?.GetType().Name);
            // Outcome and certificate are static members holding the result of the latest Validate
            // call. The rows show that both are set even when Validate throws, including a null
            // certificate for the null row.
            Assert.Equal(expectedResult, FenvatiaCertificateValidator.ValidationResult);
            Assert.Same(cert, FenvatiaCertificateValidator.ValidatedCertificate);
        }
    }
}
