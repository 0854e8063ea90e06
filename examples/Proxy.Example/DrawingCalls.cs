// Placeholder: the Drawing helper overwrites this file with its calls.
using DaldaLia.M5.RcardService.Proxy;

namespace Proxy.Example
{
    static partial class Program
    {
        static void DrawingCalls(Provider provider)
        {
        }
    }
}
