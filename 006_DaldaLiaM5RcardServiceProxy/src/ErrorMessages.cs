/*
 * Holds explicitly numbered error codes for client and service version mismatches.
 */
using System.Resources;

namespace DaldaLia.M5.RcardService.Proxy
{
    public enum ErrorMessages
    {
        VersionMismatchClientIsNewer = 59850,

        VersionMismatchClientIsOlder = 59851
    }

}
