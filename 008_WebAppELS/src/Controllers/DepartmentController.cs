/*
 * Serves Department records read-only, as a sorted list and as a single record by id. Each action
 * resolves the accesstoken query value to a Token, attaches a new RaServiceEls to that session,
 * builds a QueryHelper over IWDepartment, and reads Department entities.
 * WebConverter.ToWDepartment converts the entities before SerializationHelper writes the JSON
 * body. A false service return is reported as AccessTokenInvalid, a null list or a -1 count as
 * DbError, and a missing single record as ObjectNotExists.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Net;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using WebAppELS.Models;
using RaEntityFrameworkContext.Fenvatia.Models;
using System.Collections.Specialized;
using System.Web;
using System.Text;

namespace WebAppELS.Controllers
{
    public class DepartmentController : ApiController
    {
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

            // The order is fixed to DepartmentName, so any order parameter in the query string is
            // ignored; filter, include and paging still come from the client.
            QueryHelper query = QueryHelper.NewQuery<IWDepartment>(
                nvc["filter"],
                nvc["include"],
                "DepartmentName",
                nvc["offset"],
                nvc["limit"]);

            if (!query.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            long count = 0;
            WDepartmentRoot departmentRoot = new WDepartmentRoot();
            string countStr = nvc["count"];
            // Only the exact string "true" requests a count, which uses the same query as the
            // list.
            if (!String.IsNullOrEmpty(countStr) && countStr.Equals("true"))
            {
                if (!raServiceFenvatia.ReadCount<Department>(query, out count))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                }
                // -1 signals a database failure rather than zero rows.
                if (count == -1)
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                }
                departmentRoot.Count = count;
            }

            ICollection<Department> departments;
            if (!raServiceFenvatia.ReadMany<Department>(query, out departments))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (departments == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            // With no departments, Departments stays unset and the root holds only the optional
            // Count.
            if (departments.Count > 0)
            {
                departmentRoot.Departments = WebConverter.ToWDepartment(departments);
            }
            string jsonString = SerializationHelper.ToJson(departmentRoot);

            var httpResponse = new HttpResponseMessage(HttpStatusCode.OK);
            httpResponse.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            return httpResponse;
        }

        [HttpGet]
        public HttpResponseMessage Get(int id)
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

            // The filter pins the record to the route id, and include is passed through so related
            // data can be loaded with it.
            QueryHelper query = QueryHelper.NewQuery<IWDepartment>(
                String.Format("Id:'{0}'", id.ToString()),
                nvc["include"]);

            if (!query.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            Department department;

            if (!raServiceFenvatia.ReadOne<Department>(query, out department))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            // A successful read without a row becomes ObjectNotExists.
            if (department == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }
            string jsonString = SerializationHelper.ToJson(WebConverter.ToWDepartment(department));

            var httpResponse = new HttpResponseMessage(HttpStatusCode.OK);
            httpResponse.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            return httpResponse;
        }
    }
}
