/*
 * Exposes Connection records read-only, as a single record by id and as a filtered, paged list.
 * Both actions resolve the accesstoken query value to a Token, attach a new RaServiceEls to its
 * session, then build a QueryHelper over IWConnection and read Connection entities.
 * WebConverter.ToConnection converts the entities before SerializationHelper writes the JSON body.
 * Failed service calls are reported as AccessTokenInvalid, null lists or a -1 count as DbError,
 * and a missing single record as ObjectNotExists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Net;
using System.Web;
using System.Collections.Specialized;
using WebAppELS.Models;
using Newtonsoft.Json.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;
using System.Text;

namespace WebAppELS.Controllers
{
    public class ConnectionController : ApiController
    {
        [HttpGet]
        public HttpResponseMessage Get(int id)
        {
            // An id of 0 is rejected before the token is checked.
            if (id == 0)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }

            NameValueCollection nvc = HttpUtility.ParseQueryString(Request.RequestUri.Query);

            string accesstoken = nvc["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);

            if (token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            RaServiceEls raServiceFenvatia = new RaServiceEls();

            if (!raServiceFenvatia.AttachSession(token.id, token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // The filter is fixed to the route id, while include still comes from the client; for
            // example, id 12 gives Id:'12'.
            QueryHelper query = QueryHelper.NewQuery<IWConnection>(
                String.Format("Id:'{0}'", id.ToString()),
                nvc["include"]);

            if (!query.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            Connection connection;

            if (!raServiceFenvatia.ReadOne<Connection>(query, out connection))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            // A successful read with no row means the id does not exist.
            if (connection == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }

            string jsonString = SerializationHelper.ToJson(WebConverter.ToConnection(connection));

            var httpResponse = new HttpResponseMessage(HttpStatusCode.OK);
            httpResponse.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            return httpResponse;
        }

        [HttpGet]
        public HttpResponseMessage Get()
        {
            NameValueCollection nvc = HttpUtility.ParseQueryString(Request.RequestUri.Query);

            string accesstoken = nvc["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);

            if (token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            RaServiceEls raServiceFenvatia = new RaServiceEls();

            if (!raServiceFenvatia.AttachSession(token.id, token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            QueryHelper query = QueryHelper.NewQuery<IWConnection>(
                nvc["filter"],
                nvc["include"],
                nvc["order"],
                nvc["offset"],
                nvc["limit"]);

            if (!query.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }
            // When the client gives no order, results are sorted by Name ascending, so paging with
            // offset and limit stays in a stable order.
            if (String.IsNullOrEmpty(query.order))
            {
                query.AddOrder("Name ASC");
            }

            long count = 0;
            WConnectionRoot connectionRoot = new WConnectionRoot();
            string countStr = nvc["count"];
            // Counting happens only when count is exactly "true", and it uses the same query,
            // including the default order added above.
            if (!String.IsNullOrEmpty(countStr) && countStr.Equals("true"))
            {
                if (!raServiceFenvatia.ReadCount<Connection>(query, out count))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                }
                // A count of -1 from a successful call means the database read failed.
                if (count == -1)
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                }
                connectionRoot.Count = count;
            }

            ICollection<Connection> connections;
            if (!raServiceFenvatia.ReadMany<Connection>(query, out connections))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (connections == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            // The entities are converted before the emptiness check, so an empty result leaves
            // Connections unset on the root.
            ICollection<WConnection> wconnections = WebConverter.ToConnection(connections);

            if (wconnections.Count() > 0)
            {
                connectionRoot.Connections = wconnections;
            }

            string jsonString = SerializationHelper.ToJson(connectionRoot);

            var httpResponse = new HttpResponseMessage(HttpStatusCode.OK);
            httpResponse.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            return httpResponse;
        }
    }
}
