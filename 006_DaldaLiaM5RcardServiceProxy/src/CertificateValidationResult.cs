/*
 * Lists certificate check outcomes; None is the zero default value.
 */
namespace DaldaLia.M5.RcardService.Proxy
{
    public enum CertificateValidationResult
    {
        None,
        Invalid,
        SelfSigned,
        ChainTrust
    }
}
