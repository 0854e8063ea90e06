using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// When run in live mode this class will validate the service certificate. Currently two types of validation is performed.
    /// ChainTrust - a valid root authority certificate is found.
    /// Self-signed certificate is manually validated.
    /// </summary>
    internal class FenvatiaCertificateValidator : X509CertificateValidator
    {
        /// <summary>
        /// Static, so every validator instance and every factory share one result. Each validation
        /// overwrites the previous one.
        /// </summary>
        public static CertificateValidationResult ValidationResult { get; private set; }

        public static X509Certificate2 ValidatedCertificate { get; private set; }

        static FenvatiaCertificateValidator()
        {
            ValidationResult = CertificateValidationResult.None;
            ValidatedCertificate = null;
        }

        public override void Validate(X509Certificate2 certificate)
        {
            // Invalid and the certificate are recorded before any check. Any throw below therefore
            // leaves Invalid as the reported result, and a null certificate is recorded as null.
            ValidationResult = CertificateValidationResult.Invalid;
            ValidatedCertificate = certificate;

            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            // Valid authority certificate found
            if (certificate.Verify())
            {
                ValidationResult = CertificateValidationResult.ChainTrust;
                return;
            }

            // Manually validate self-signed
            if (certificate.Issuer == certificate.Subject)
            {
                // A self-signed certificate passes only when the local time lies between NotBefore
                // and NotAfter. Both bounds are inclusive.
                if (DateTime.Now < certificate.NotBefore || DateTime.Now > certificate.NotAfter)
                {
                    throw new SecurityTokenException("Self signed certificate is out of date.");
                }

                ValidationResult = CertificateValidationResult.SelfSigned;
                return;
            }
            throw new SecurityTokenValidationException("Certificate is not valid");
        }
    }
}
