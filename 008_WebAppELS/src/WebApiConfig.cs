/*
 * Called once at start through GlobalConfiguration.Configure; a request such as api/login has no
 * id and still matches the DefaultApi template.
 */
using System.Web.Http;

namespace WebAppELS
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Attribute routes first, then api/{controller}/{id} with id optional.
            config.MapHttpAttributeRoutes();

            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
