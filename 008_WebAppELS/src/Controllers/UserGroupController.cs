/*
 * Serves web API endpoints that list user groups, read one by id, and partially update one. Each
 * action takes the access token from the query string and resolves it through LoginHelper. It then
 * attaches an RaServiceEls session before building a QueryHelper query. Stored UserGroup entities
 * are converted to WUserGroup objects by WebConverter and returned as UTF-8 JSON with status 200,
 * and each failed check returns an ErrorHelper response instead. The patch action reads the group,
 * applies the body, checks RaStamp, validates, writes, and then reads the group again for its
 * reply.
 */
using log4net;
using RaEntityFrameworkContext.Fenvatia.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using WebAppELS.Models;

namespace WebAppELS.Controllers
{
    public class UserGroupController : ApiController
    {
        [HttpGet]
        public HttpResponseMessage Get()
        {
            NameValueCollection queryStrCol = HttpUtility.ParseQueryString(this.Request.RequestUri.Query);
            // The token value from the query string is handed to GetToken together with the
            // request itself, and a null result is taken as an invalid token.
            string accesstoken = queryStrCol["accesstoken"];
            Token requestToken = LoginHelper.GetToken(this.Request, accesstoken);

            if (requestToken == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Get");

            RaServiceEls rs = new RaServiceEls();
            // A resolved token is not enough on its own: the session must also attach with the
            // token's id and guid, and a failure here is reported the same way as a bad token.
            if (!rs.AttachSession(requestToken.id, requestToken.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Get");

            // Filter, include, offset and limit come straight from the query string and may be
            // null; QueryHelper decides whether they form a valid query and reports that through
            // qh.valid.
            QueryHelper qh = QueryHelper.NewQuery<IWUserGroup>(
                queryStrCol["filter"],
                queryStrCol["include"],
                "GroupName",
                queryStrCol["offset"],
                queryStrCol["limit"]
                );

            if (!qh.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "", "Get");

            long count = 0;

            WUserGroupRoot wr = new WUserGroupRoot();

            string countstr = queryStrCol["count"];
            // Counting runs only when count is exactly "true", so "True" or "1" skip it and
            // wr.Count keeps its default.
            if (!string.IsNullOrEmpty(countstr) && countstr.Equals("true"))
            {
                // A false return from the service maps to AccessTokenInvalid, while a count of -1
                // means the read itself failed and maps to DbError.
                if (!rs.ReadCount<UserGroup>(qh, out count))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Get");
                if (count == -1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "", "Get");
                wr.Count = count;
            }


            ICollection<UserGroup> userGroups;
            // The same split applies here: false means the read was refused, and a null collection
            // means the read failed.
            if (!rs.ReadMany<UserGroup>(qh, out userGroups))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Get");

            if (userGroups == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "", "Get");

            // An empty result leaves wr.UserGroups unset instead of assigning an empty list, so
            // the JSON carries whatever WUserGroupRoot holds by default.
            if (userGroups.Count > 0)
                wr.UserGroups = WebConverter.ToWUserGroup(userGroups);

            string json = SerializationHelper.ToJson(wr);

            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };
        }


        [HttpGet]
        public HttpResponseMessage Get(int id)
        {

            // Id 0 is rejected before any token check; negative ids are not rejected and go on to
            // the query.
            if (id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "", "Get");

            NameValueCollection queryStrCol = HttpUtility.ParseQueryString(this.Request.RequestUri.Query);

            string accesstoken = queryStrCol["accesstoken"];

            Token requestToken = LoginHelper.GetToken(this.Request, accesstoken);

            if (requestToken == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Get");

            RaServiceEls rs = new RaServiceEls();
            if (!rs.AttachSession(requestToken.id, requestToken.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Get");

            // The id becomes a filter string, so id 5 gives Id:'5', combined with the caller's
            // include list.
            QueryHelper qh = QueryHelper.NewQuery<IWUserGroup>(string.Format("Id:'{0}'", id.ToString()), queryStrCol["include"]);

            if (!qh.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "", "Get");

            UserGroup userGroup;
            // A true return with a null entity means no group has that id, which gives
            // ObjectNotExists rather than a database error.
            if (!rs.ReadOne<UserGroup>(qh, out userGroup))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Get");

            if (userGroup == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, "", "Get");


            string json = SerializationHelper.ToJson(WebConverter.ToWUserGroup(userGroup));

            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };
           
        }



        [HttpPatch]
        public HttpResponseMessage Patch(int id,[FromBody] JObject job)
        {
            // A missing body or id 0 fails with InputInvalid before the token is looked up.
            if (job == null || id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "", "Patch");


            //Check access token and return if invalid        
            NameValueCollection queryStrCol = HttpUtility.ParseQueryString(this.Request.RequestUri.Query);
            string accesstoken = queryStrCol["accesstoken"];
            Token requestToken = LoginHelper.GetToken(this.Request, accesstoken);

            if (requestToken == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Patch");

            RaServiceEls rs = new RaServiceEls();
            if (!rs.AttachSession(requestToken.id, requestToken.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Patch");



            // This first lookup uses UserGroup fields and no include list, because it only loads
            // the row to change; an invalid query here is reported as OtherError.
            QueryHelper qh = QueryHelper.NewQuery<UserGroup>(string.Format("Id:'{0}'", id.ToString()));

            if (!qh.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError, null, "", "Patch");


            UserGroup userGroup;
            if (!rs.ReadOne<UserGroup>(qh, out userGroup))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Patch");

            if (userGroup == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, "", "Patch");

            WUserGroup wg = WebConverter.ToWUserGroup(userGroup);


            // After patching, wg.RaStamp holds whatever the body sent. The next check requires the
            // body to contain RaStamp (key matched case-insensitively), non-empty and equal to the
            // stored stamp, so a change based on an older read is refused with TimeStampInvalid.
            if (!PatchHelper.PatchObject(job, ref wg))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "", "Patch");


            //check TimeStamp
            if (job.GetValue("RaStamp", StringComparison.OrdinalIgnoreCase) == null || string.IsNullOrEmpty(wg.RaStamp) || userGroup.RaStamp.CompareTo(wg.RaStamp) != 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TimeStampInvalid, null, "", "Patch");

            // Setting Id back to the route value means an Id in the body cannot move the update
            // onto another group.
            wg.Id = id;

            // Validate Input
            List<reject> validations = ValidationHelperEls.ValidateUserGroup(wg);
            // ValidateUserGroup signals success with null; any returned list of rejects becomes
            // the error response.
            if (validations != null)
                return ValidationHelper.GetValidateError(validations);

            // Convert
            WebConverter.CopyToUserGroup(ref userGroup, wg);

            //update to DB
            int update;
            // A negative update count maps to DbError, so a count of zero is still treated as
            // success.
            if (!rs.UpdateOne<UserGroup>(userGroup, out update))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Patch");

            if (update < 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "", "Patch");


            // The group is read again with the caller's include list, so the reply shows the
            // stored row after the update rather than the patched copy.
            qh = QueryHelper.NewQuery<IWUserGroup>(string.Format("Id:'{0}'", id.ToString()), queryStrCol["include"]);

            if (!qh.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "", "Patch");

            userGroup = null;
            wg = null;

            // Read full object and return
            if (!rs.ReadOne<UserGroup>(qh, out userGroup))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid, null, "", "Patch");

            if (userGroup == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, "", "Patch");

            string json = SerializationHelper.ToJson(WebConverter.ToWUserGroup(userGroup));

            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };
        }
    }
}
