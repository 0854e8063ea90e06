/*
 * Serves two read-only JSON endpoints, one for units and one for RA systems, that follow the same
 * pipeline. Each resolves a token from the request and its accesstoken parameter, then attaches an
 * RaServiceEls session with it. It builds a QueryHelper from the filter, order, offset and limit
 * parameters, optionally reads a total count, reads the matching entities, converts them to web
 * models and serializes the root object as UTF-8 JSON. Any failed step returns an ErrorHelper
 * response at once, so later steps run only after the token, session and query have passed their
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using RaEntityFrameworkContext.Fenvatia.Models;
using WebAppELS.Models;

namespace WebAppELS.Controllers
{
    public class UnitController : ApiController
    {
        // Action
        [HttpGet]
        public HttpResponseMessage Get()
        {
            // Parsed once and reused for every parameter below; a missing key yields null, which
            // is passed on to the helpers as it is.
            NameValueCollection parameterCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accessToken = parameterCollection["accesstoken"];
            Token token = LoginHelper.GetToken(Request, accessToken);
            if (token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // initial service object
            RaServiceEls els = new RaServiceEls();
            // A null token and a failed session attach both map to AccessTokenInvalid, so a client
            // cannot tell the two cases apart.
            if (!els.AttachSession(token.id, token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // prepare query condition
            string filter = parameterCollection["filter"];
            string order = parameterCollection["order"];
            string offset = parameterCollection["offset"];
            string limit = parameterCollection["limit"];
            // The query is built against the IWUnit web interface with an empty include string, so
            // this endpoint never forwards includes, yet it runs below against the Unit entity
            // type.
            QueryHelper queryHelper = QueryHelper.NewQuery<IWUnit>(filter, "", order, offset, limit);
            if (!queryHelper.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            WUnitRoot root = new WUnitRoot();
            // count the number of query
            long count = 0;
            string queryCount = parameterCollection["count"];
            // The null check keeps Equals from throwing; the comparison is exact, so only
            // lowercase true requests a count, while True or 1 leave Count unset.
            if (!string.IsNullOrEmpty(queryCount) && queryCount.Equals("true"))
            {
                // The same queryHelper drives both the count and the page read, so the count
                // follows the same filter; a false return and a count of -1 are handled as
                // different failures.
                if (!els.ReadCount<Unit>(queryHelper, out count))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid); // attach session fail.
                }
                if (count == -1)
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError); // read db error
                }

                root.Count = count;
            }

            // perform query
            ICollection<Unit> units;
            // ReadMany reports failure in two ways: a false return gives AccessTokenInvalid, while
            // a null collection gives DbError.
            if (!els.ReadMany<Unit>(queryHelper, out units))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid); // attach session fail.
            }
            if (units == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError); // read db error
            }
            
            // With zero results root.Units keeps whatever value the new root object had, so an
            // empty query still returns 200, carrying only the count if one was requested.
            if (units.Count > 0)
            {
                root.Units = WebConverter.ToWUnit(units);
            }

            // Building the response by hand fixes the body as UTF-8 application/json whatever the
            // request's Accept header asks for.
            string rootJson = SerializationHelper.ToJson(root);
            HttpResponseMessage responseMessge = new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(rootJson, System.Text.Encoding.UTF8, "application/json")
            };

            return responseMessge;
        }

        /// <summary>
        /// Bound explicitly to api/rasystem, this action mirrors Get step for step but works over
        /// IWRaSystem and RaSystem.
        /// </summary>
        [HttpGet]
        [Route("api/rasystem")]
        public HttpResponseMessage GetRaSystem()
        {
            NameValueCollection parameterCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accessToken = parameterCollection["accesstoken"];
            Token token = LoginHelper.GetToken(Request, accessToken);
            if (token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // initial service object
            RaServiceEls els = new RaServiceEls();
            if (!els.AttachSession(token.id, token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // prepare query condition
            string filter = parameterCollection["filter"];
            string include = parameterCollection["include"];
            string order = parameterCollection["order"];
            string offset = parameterCollection["offset"];
            string limit = parameterCollection["limit"];
            // Unlike Get, this action forwards the include parameter into the query.
            QueryHelper queryHelper = QueryHelper.NewQuery<IWRaSystem>(filter, include, order, offset, limit);
            if (!queryHelper.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            WRaSystemRoot root = new WRaSystemRoot();
            // count the number of query
            long count = 0;
            string queryCount = parameterCollection["count"];
            if (!string.IsNullOrEmpty(queryCount) && queryCount.Equals("true"))
            {
                if (!els.ReadCount<RaSystem>(queryHelper, out count))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid); // attach session fail.
                }
                if (count == -1)
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError); // read db error
                }

                root.Count = count;
            }

            // perform query
            ICollection<RaSystem> raSystems;
            if (!els.ReadMany<RaSystem>(queryHelper, out raSystems))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid); // attach session fail.
            }
            if (raSystems == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError); // read db error
            }

            // Same empty-result rule as Get: RaSystems stays unset when nothing matched.
            if (raSystems.Count > 0)
            {
                root.RaSystems = WebConverter.ToWRaSystem(raSystems);
            }
            
            string rootJson = SerializationHelper.ToJson(root);
            HttpResponseMessage responseMessge = new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(rootJson, System.Text.Encoding.UTF8, "application/json")
            };

            return responseMessge;
        }
    }
}
