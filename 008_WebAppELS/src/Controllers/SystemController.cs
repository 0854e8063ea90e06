/*
 * Exposes two reads that need no token: the list of configured systems from a fresh RaService, and
 * this assembly's version wrapped in Info<string>. Each is serialized to JSON.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Web.Http;
using WebAppELS.Models;

namespace WebAppELS.Controllers
{
    public class SystemController : ApiController
    {
        [HttpGet]
        public HttpResponseMessage Get()
        {
            // create ra host per session
            RaService raService = new RaService();

            rcoservers systems = raService.ListSystems();
            // A null list is treated as a server configuration fault, not as an empty result.
            if (systems == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ServerConfigInvalid);
            }

            string json = SerializationHelper.ToJson(systems);

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
        }

        [HttpGet, Route("api/getversion")]
        public HttpResponseMessage GetVersion()
        {
            var info = new Info<string>(typeof(SystemController).Assembly.GetName().Version.ToString());

            string json = SerializationHelper.ToJson(info);

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
        }
    }
}
