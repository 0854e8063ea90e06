/*
 * Returns a filtered list of floors as JSON, with an optional total count. The flow is to resolve
 * the access token, attach a RaServiceEls session, build a query from the filter parameter,
 * optionally count, then read and convert the matching Floor entities into a WFloorRoot.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using System.Collections.Specialized;
using System.Collections.Generic;
using WebAppELS.Models;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace WebAppELS.Controllers
{
    public class FloorController : ApiController
    {
        [HttpGet]
        public HttpResponseMessage Get()
        {
            NameValueCollection qs = System.Web.HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string strAccesstoken = qs["accesstoken"];

            var tk = LoginHelper.GetToken(Request, strAccesstoken);
            if (tk == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            var session = new RaServiceEls();
            if (!session.AttachSession(tk.id, tk.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // The filter parameter goes to QueryHelper as it is; the query is typed for WFloor but
            // is used below to read Floor entities.
            var q = QueryHelper.NewQuery<WFloor>(qs["filter"]);

            if (!q.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            long count = 0;
            WFloorRoot floorRoot = new WFloorRoot();

            string countQuery = qs["count"];
            // Counting runs only when count is exactly the lowercase text true, so True or 1 skip
            // it and Count stays unset.
            if (!string.IsNullOrEmpty(countQuery) && countQuery.Equals("true"))
            {
                if (!session.ReadCount<Floor>(q, out count))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                }

                // A count of -1 from a successful ReadCount signals a database error.
                if (count == -1)
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                }

                floorRoot.Count = count;
            }

            ICollection<Floor> floors;
            if (!session.ReadMany<Floor>(q, out floors))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // A null list after a successful read is treated as a database error, while an empty
            // list is accepted and leaves Floors unset.
            if (floors == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }



            if (floors.Count > 0)
            {
                floorRoot.Floors = WebConverter.ToWFloor(floors);
            }

            string stwFloorRoot = SerializationHelper.ToJson(floorRoot);
            var responseMessage = new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent(stwFloorRoot, Encoding.UTF8, "application/json")
            };

            return responseMessage;
        }
    }
}
