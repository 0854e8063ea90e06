/*
 * Serves card-group records over HTTP as a filtered list, a single record, a partial update and a
 * delete. Each action reads accesstoken from the query string, resolves it through
 * LoginHelper.GetToken, and attaches a new RaServiceEls to that token's session before any data
 * access. A null token or a failed attach ends the request with AccessTokenInvalid. Stored
 * ZBookCardGroup entities pass through WebConverter into WZBookCardGroup objects, and
 * SerializationHelper turns those into the JSON body. A false return from any service read, count,
 * update or delete is also answered with AccessTokenInvalid, while a null result or a count of -1
 * maps to DbError.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Net;
using Newtonsoft.Json.Linq;
using WebAppELS.Models;
using RaEntityFrameworkContext.Fenvatia.Models;
using System.Collections.Specialized;
using System.Web;
using System.Text;

namespace WebAppELS.Controllers
{
    public class CardGroupController : ApiController
    {
        /// <summary>
        /// Lists card groups from the filter, include, order, offset and limit query parameters.
        /// The query is built against IWZBookCardGroup, while the reads run on ZBookCardGroup.
        /// </summary>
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
            // A fresh service object is created per request, and every data call below runs only
            // after AttachSession has succeeded for the token's id and guid.
            RaServiceEls raServiceFenvatia = new RaServiceEls();

            if (!raServiceFenvatia.AttachSession(token.id, token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            QueryHelper query = QueryHelper.NewQuery<IWZBookCardGroup>(
                nvc["filter"],
                nvc["include"],
                nvc["order"],
                nvc["offset"],
                nvc["limit"]);

            // A malformed filter, order or paging value stops here with QueryStringInvalid, before
            // any database work.
            if (!query.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            WZBookCardGroupRoot cardGroupRoot = new WZBookCardGroupRoot();

            long count = 0;
            string countStr = nvc["count"];
            // Only the exact lowercase string "true" turns counting on; "True" or "1" skip the
            // count and leave Count unset on the root.
            if (!String.IsNullOrEmpty(countStr) && countStr.Equals("true"))
            {
                // The count uses the same query object as the list read below, so it follows the
                // same filter.
                if (!raServiceFenvatia.ReadCount<ZBookCardGroup>(query, out count))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                }
                // A successful call that yields -1 signals a database failure rather than an empty
                // result.
                if (count == -1)
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                }
                cardGroupRoot.Count = count;
            }

            ICollection<ZBookCardGroup> ZBookCardGroups;
            if (!raServiceFenvatia.ReadMany<ZBookCardGroup>(query, out ZBookCardGroups))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            if (ZBookCardGroups == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            // With no matches, CardGroups stays unset and the root carries only Count, if it was
            // requested.
            if (ZBookCardGroups.Count > 0)
            {
                cardGroupRoot.CardGroups = WebConverter.ToWZBookCardGroup(ZBookCardGroups);
            }
            string jsonString = SerializationHelper.ToJson(cardGroupRoot);

            var httpResponse = new HttpResponseMessage(HttpStatusCode.OK);
            httpResponse.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            return httpResponse;
        }

        [HttpGet]
        public HttpResponseMessage Get(int id)
        {
            // An id of 0 is rejected as InputInvalid before the token is even looked up.
            if (id == 0)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }

            string accesstoken = HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];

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

            // The filter compares id against FkUser, not Id, and ReadOne returns a single match;
            // for example, a request for 5 builds the filter FkUser:'5'.
            QueryHelper query = QueryHelper.NewQuery<ZBookCardGroup>(
                String.Format("FkUser:'{0}'", id.ToString()));

            if (!query.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            ZBookCardGroup cardGroup;

            if (!raServiceFenvatia.ReadOne<ZBookCardGroup>(query, out cardGroup))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            // A successful read with no matching row is reported as ObjectNotExists.
            if (cardGroup == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }

            string jsonString = SerializationHelper.ToJson(WebConverter.ToWZBookCardGroup(cardGroup));

            var httpResponse = new HttpResponseMessage(HttpStatusCode.OK);
            httpResponse.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            return httpResponse;
        }

        /// <summary>
        /// Partial update: the stored record is loaded, the JSON body is applied to its web form,
        /// the timestamp and the validation rules are checked, the record is saved, and it is then
        /// read back for the response.
        /// </summary>
        [HttpPatch]
        public HttpResponseMessage Patch(int id, [FromBody]JObject job)
        {
            if (job == null || id == 0)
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


            // Unlike the other actions, an invalid query here is reported as OtherError.
            QueryHelper query = QueryHelper.NewQuery<ZBookCardGroup>(
                 String.Format("Id:'{0}'", id.ToString()));
            if (!query.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
            }
            ZBookCardGroup entity;
            if (!raServiceFenvatia.ReadOne<ZBookCardGroup>(query, out entity))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (entity == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }


            // Patching starts from the stored record converted to WZBookCardGroup, and PatchObject
            // applies job onto that copy by ref.
            WZBookCardGroup w = WebConverter.ToWZBookCardGroup(entity);
            if (!PatchHelper.PatchObject<WZBookCardGroup>(job, ref w))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }
            // Concurrency check: the body must carry RaStamp (in any letter case), it must be
            // non-empty after patching, and it must equal the stored entity's RaStamp. For
            // example, stored "A1" with body "A1" passes, while body "A0" or a missing field gives
            // TimeStampInvalid.
            if (job.GetValue("RaStamp", StringComparison.OrdinalIgnoreCase) == null || String.IsNullOrEmpty(w.RaStamp) || entity.RaStamp.CompareTo(w.RaStamp) != 0)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TimeStampInvalid);
            }

            // The route id overrides any Id in the body, so the update always targets the record
            // that was loaded above.
            w.Id = id;
            List<reject> rejectList = ValidationHelperEls.ValidateCardGroup(w);
            // A non-null reject list means at least one rule failed, and it is turned into the
            // validation error response.
            if (rejectList != null)
            {
                return ValidationHelper.GetValidateError(rejectList);
            }
            //copy w to CardGroup
            WebConverter.CopyToCardGroup(ref entity, w);

            int count;
            if (!raServiceFenvatia.UpdateOne<ZBookCardGroup>(entity, out count))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            // A negative affected count is treated as a database error.
            if (count < 0)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            // The record is read back with the client's include list, so the response reflects the
            // stored state together with any requested related data.
            query = QueryHelper.NewQuery<IWZBookCardGroup>(
                String.Format("Id:'{0}'", id.ToString()),
                nvc["include"]);
            if (!query.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }
            // The entity is cleared first so that the null check below only sees the result of
            // this second read.
            entity = null;
            if (!raServiceFenvatia.ReadOne<ZBookCardGroup>(query, out entity))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (entity == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }
            string jsonString = SerializationHelper.ToJson(WebConverter.ToWZBookCardGroup(entity));

            var httpResponse = new HttpResponseMessage(HttpStatusCode.OK);
            httpResponse.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            return httpResponse;
        }

        /// <summary>
        /// There is no verb attribute here; Web API maps this action to DELETE because its name
        /// starts with "Delete".
        /// </summary>
        public HttpResponseMessage Delete(int id)
        {
            if (id == 0)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }

            string accesstoken = HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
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

            int count;
            // A stub entity carrying only Id identifies the row to delete.
            if (!raServiceFenvatia.DeleteOne<ZBookCardGroup>(new ZBookCardGroup() { Id = id }, out count))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            // Only -1 counts as a failure, so a count of 0 still produces a 200 response.
            if (count == -1)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            // The body is built by hand; for example, id 7 gives {"id":7}.
            string jsonString = "{\"id\":" + id.ToString() + "}";

            var httpResponse = new HttpResponseMessage(HttpStatusCode.OK);
            httpResponse.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            return httpResponse;
        }
    }
}
