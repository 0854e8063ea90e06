using RaEntityFrameworkContext.Fenvatia.Models;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace WebAppELS
{
    public partial class RaService
    {
    }
}
