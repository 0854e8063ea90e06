/*
 * Holds the settings and results of a connection: the server name, the user and login values, and
 * the outcome of checking the server certificate, from which the encryption flag is worked out.
 */
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.RcardService.Proxy
{
    public class ConnectionDetails
    {
        public string ServerName { get; set; }

        /// <summary>
        /// This is computed on each read and is true only when ValidationResult is ChainTrust or
        /// SelfSigned; any other result reports the connection as unencrypted.
        /// </summary>
        public bool IsConnectionEncrypted
        {
            get
            {
                return ValidationResult == CertificateValidationResult.ChainTrust
                        || ValidationResult == CertificateValidationResult.SelfSigned;
            }
        }

        public CertificateValidationResult ValidationResult { get; set; }

        public System.Security.Cryptography.X509Certificates.X509Certificate2 ValidatedCertificate { get; set; }

        public string UserName { get; set; }
        
        public string RcardSystemName { get; set; }
        
        public string WebUser { get; set; }
        
        public string WebPass { get; set; }

        public int PkUser { get; set; }        
    }
}
