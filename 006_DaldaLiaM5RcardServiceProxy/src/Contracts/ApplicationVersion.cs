using System;
using System.Reflection;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// The version of this client's contract assembly, compared with the service's version at
    /// connect: both sides must run the same contract.
    /// </summary>
    public static class ApplicationVersion
    {
        public static Version GetAssemblyVersion()
        {
            return typeof(ApplicationVersion).Assembly.GetName().Version;
        }
    }
}
