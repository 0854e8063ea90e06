/*
 * At application start, loads the log4net settings, then registers the Web API routes through
 * WebApiConfig.Register.
 */
using System.Web;
using System.Web.Http;

namespace WebAppELS
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // log4net settings are in Web.config.
            log4net.Config.XmlConfigurator.Configure();
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
