using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using System.Web.Http.Description;
using Newtonsoft.Json.Linq;
using WebAppELS.Models;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;
using System.Collections.Specialized;
using System.Web;
namespace WebAppELS.Controllers
{
    public class CardController : ApiController
    {
        // GET api/<controller>
        /// <summary>
        /// Get multiple cards. You can pass optional filter, include, order, offset(skip) and limit(take) argument
        /// to filter out the collection of entities before you get it. There is no guarantee on
        /// the order if you don't intend to specify which field.
        /// URI sample: http://host.example/api/cards?filter=DisplayName like:ra&count=true&accesstoken=xxx
        /// </summary>
        /// <returns>Serialized collection of entity object</returns>
        /// <response code="200">Return with Cards property in the body
        /// <para>Card is null if property WantDisabled of Account is false and Data for that Session is null</para>
        /// <para>Count is null if URI parameter &quot;count&quot; is not passed</para>
        /// <para>{ &quot;Success&quot;: true, &quot;Count&quot;: null, &quot;Cards&quot;:[{&quot;Number&quot;: 0, &quot;LastUpdateTime&quot;: &quot;0001-01-01T00:00:00&quot;}]}</para>
        /// </response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        public HttpResponseMessage Get()
        {
            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            // The token is looked up from the request together with the optional accesstoken query
            // value.
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            // Every endpoint needs both a token and a session attached to it. A token whose
            // session cannot be attached is treated the same as a missing token.
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // get query object
            QueryHelper queryHelper = QueryHelper.NewQuery<IWCard>(nameValueCollection["filter"], nameValueCollection["include"],
                nameValueCollection["order"], nameValueCollection["offset"], nameValueCollection["limit"]);

            // A malformed filter, include, order, offset or limit is rejected before any database
            // access.
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            // for Result class 
            Int64 count = 0;
            WCardRoot wCardRoot = new WCardRoot();

            // sort out query string "count" 
            string countValueStr = nameValueCollection["count"];
            // The count is only read when the parameter is exactly "true", case-sensitive. Any
            // other value leaves Count null in the response.
            if (!string.IsNullOrEmpty(countValueStr) && countValueStr.Equals("true"))
            {
                // read count
                if (!raService.ReadCount<Card>(queryHelper, out count))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                // A count of -1 means the database read failed. Zero is a valid empty result.
                if (count == -1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                // count result
                wCardRoot.Count = count;
            }

            // get collection from db with query and convert to result class
            ICollection<VElsCard> cards;
            // A false return is reported as an invalid token, not as a query failure.
            if (!raService.ReadMany<VElsCard>(queryHelper, out cards))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // When the read yields null, Cards stays unset in the JSON instead of becoming an
            // empty list.
            if (cards != null)
            {
                wCardRoot.Cards = WebConverter.ToWCard(cards);
            }
            string content = SerializationHelper.ToJson(wCardRoot);

            // return
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(content, Encoding.UTF8,
                    "application/json")
            };
        }


        // GET api/<controller>/5
        /// <summary>
        /// Get a particular card based on the given integer id parameter.
        /// You can pass optional filter, include, order, offset(skip) and limit(take) argument
        /// to filter out the collection of entities before you get it. There is no guarantee on
        /// the order if you don't intend to specify which field.
        /// URI sample: http://host.example/api/cards/12?include=LdapginectState,BookMobile&accesstoken=xxx
        /// </summary>
        /// <returns>Serialized entity object with requested fields</returns>
        /// <param name="id">Card id</param>
        /// <response code="200">Return with Card property in the body
        /// <para>Card is null if property WantDisabled of Account is false and Data for that Session is null</para>
        /// <para>{ &quot;Success&quot;: true, &quot;Card&quot;:{&quot;Number&quot;: 0, &quot;LastUpdateTime&quot;: &quot;0001-01-01T00:00:00&quot;}}</para>
        /// </response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        public HttpResponseMessage Get(int id)
        {
            // check input
            if (id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);


            // get query object
            QueryHelper queryHelper = QueryHelper.NewQuery<IWCard>(string.Format("Id:'{0}'", id.ToString()), nameValueCollection["include"], null, null, null);
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            // get entity from db with query and convert to result class
            VElsCard card;
            if (!raService.ReadOne<VElsCard>(queryHelper, out card))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            // A successful read with no row means the id does not exist or is not visible to this
            // session.
            if (card == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            string content = SerializationHelper.ToJson(WebConverter.ToWCard(card));

            // return
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(content, Encoding.UTF8,
                    "application/json")
            };
        }

        // PATCH api/<controller>/5
        /// <summary>
        /// Patch the properties specifid in the JSON object into the card specified by the given integer id. The request body is a Card JSON object with fields (timestamp excluded) to be updated. The fields not present in JSON object but presented in the offline card object will not be updated.
        /// There is no optional url parameters. The returned Card entity may exclude 
        /// some of the fields such as Data, PasswordHash and PasswordSalt for security concerns.
        /// </summary>
        /// <returns>Serialized Card in the message body</returns>
        /// <param name="id">Card id</param>
        /// <param name="job">Card JSON object</param>
        /// <response code="200">{ &quot;Success&quot;: true, &quot;Card&quot;:{&quot;Number&quot;: 0}}</response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        [HttpPatch]
        public HttpResponseMessage Patch(
            // Key of resource
            int id,
            // Resource to update
            [FromBody]JObject job
            )
        {
            // check input
            if (job == null || id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);


            // get query object
            QueryHelper queryHelper = QueryHelper.NewQuery<Card>(string.Format("Id:'{0}'", id.ToString()), null, null, null, null);
            // This query is built by the server from an integer id, so a failure here is reported
            // as an internal error, not a bad query string.
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);

            // read old
            Card card;
            if (!raService.ReadOne<Card>(queryHelper, out card))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            if (card == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            // The stored card is converted first so the patch only overwrites fields present in
            // the JSON. Everything else keeps the database value.
            WCard wCard = WebConverter.ToWCard(card);

            // patch the properties presented with new values in body, properties not presented will not be updated
            if (!PatchHelper.PatchObject<WCard>(job, ref wCard))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }

            // check timestamp
            if (job.GetValue("RaStamp", StringComparison.OrdinalIgnoreCase) == null || string.IsNullOrEmpty(wCard.RaStamp) || !card.RaStamp.Equals(wCard.RaStamp))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TimeStampInvalid);

            // check key
            wCard.Id = id;

            // validate input
            List<reject> result = ValidationHelperEls.ValidateCard(wCard);
            // Field validation runs on the patched web object before it is copied into the entity,
            // so a rejected patch never touches the entity.
            if (result != null)
                return ValidationHelper.GetValidateError(result);

            // build entity
            WebConverter.CopyToCard(ref card, wCard);


            // conditional uniqueness validation for PhoneShort
            bool isDupPhoneShort;
            // The uniqueness checks run on the merged entity. Fields absent from the body keep
            // their stored values and are checked as well.
            ErrorHelper.errorcode ec3 = raService.CheckCardPhoneShortDuplicate(card, out isDupPhoneShort);
            if (ec3 != ErrorHelper.errorcode.Ok)
                return ErrorHelper.GetErrorResponse(ec3);

            if (isDupPhoneShort)
                return ValidationHelper.GetValidateError(new reject() { name = "PhoneShort", code = rejectcode.NotUnique });


            // conditional uniqueness validation for CardIdentity
            bool isDupCardIdentity;
            ec3 = raService.CheckCardIdentityDuplicate(card, out isDupCardIdentity);
            if (ec3 != ErrorHelper.errorcode.Ok)
                return ErrorHelper.GetErrorResponse(ec3);

            if (isDupCardIdentity)
                return ValidationHelper.GetValidateError(new reject() { name = "CardIdentity", code = rejectcode.NotUnique });


            // update
            Int32 count;
            if (!raService.UpdateOne<Card>(card, out count))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            // Only a negative count is a database error. Zero updated rows falls through to the
            // re-read.
            if (count < 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);


            // == will be forbidden by RaTable property and query does not have to have a timestamp
            queryHelper = QueryHelper.NewQuery<IWCard>(string.Format("Id:'{0}'", id.ToString()), nameValueCollection["include"], null, null, null);
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            VElsCard outcard;
            if (!raService.ReadOne<VElsCard>(queryHelper, out outcard))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            // The card can vanish between the update and this read, which gives a not-found
            // result.
            if (outcard == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);


            string content = SerializationHelper.ToJson(WebConverter.ToWCard(outcard));
            // return
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(content, Encoding.UTF8,
                    "application/json")
            };

        }


        // copy api/<controller>/5/copytouser/5
        /// <summary>
        /// Copy the card referenced by the integer id to the user referenced by the integer uid.
        /// There are an optional &quot;logindataAttached&quot; url parameter to specify whether to copy associated logindatas. 
        /// There is an optional &quot;booksAttached&quot; url parameter to specify whether to copy associated books. 
        /// There is an optional &quot;cardgroupAttached&quot; url parameter to specify whether to attach a new copy of cardgroup to the new card when the card has a cardgroup. 
        /// There is an optional &quot;otpsAttached&quot; url parameter to specify whether to copy associated onetimepasswords. 
        /// There is an optional &quot;regonpairsAttached&quot; url parameter to specify whether to copy associated regonpairs. 
        /// </summary>
        /// <returns>{ &quot;Id&quot;: xxx}</returns>
        /// <param name="cid">Card id to be copied</param>
        /// <param name="uid">User id to be attached to the copied card</param>
        /// <response code="200">{ &quot;Success&quot;: true, &quot;Card&quot;:{&quot;Number&quot;: 0}}</response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        [Route("api/card/{cid}/copytouser/{uid}")]
        [HttpPost]
        public HttpResponseMessage Copy(
            // Key of resource
            Int32 cid,
            // Foregin key
            Int32 uid
            )
        {
            // check input
            if (cid == 0 || uid == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);


            // get query object
            QueryHelper queryHelper = QueryHelper.NewQuery<Card>(string.Format("Id:'{0}'", cid.ToString()), null, null, null, null);
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);

            // read old
            Card card;
            if (!raService.ReadOne<Card>(queryHelper, out card))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            if (card == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);


            // modify some properties
            card.Id = 0;
            // An empty stamp is given to the new row. Values tied to the source card's identity
            // (pin, identity, phone numbers, extra fields) are blanked so the copy does not
            // collide with the original in the uniqueness checks.
            card.RaStamp = "";
            card.PinCode = "";
            card.CardIdentity = "";
            card.PhoneShort = "";
            // The raw identity bytes are zeroed in place, keeping the array length. The array must
            // be non-null here.
            Array.Clear(card.CardIdentityRaw, 0, card.CardIdentityRaw.Length);
            card.PhoneTele = "";
            card.PhoneTeleAll = "";
            card.FieldEx1 = "";
            card.FieldEx2 = "";
            // The group link is dropped, so the copy never shares the source card's group.
            card.BookCardGroup = null;
            card.FkBookCardGroup = 0;

            // reset property
            card.BlockRegInfo = 1;
            // Every copied card starts with BlockRegInfo 1, except the Generic type, which gets 0.
            if (card.Type == (int)cardtype.Generic)
                card.BlockRegInfo = 0;

            // create new
            card.FkUserNumber = uid;

            Int32 count;
            ErrorHelper.errorcode ec;
            string result;
            // Create
            if (!raService.CreateOne<Card>(card, out count))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            // A count below 1 means nothing was created. The same count is later sent back as the
            // "id" value in the response body.
            if (count < 1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);


            // fix user cards port registeration
            ec = raService.FixUserCardsPortRegister(uid);
            // Port registration is recomputed for the target user after the insert. If that user
            // does not exist, the copy is still reported as successful.
            switch (ec)
            {
                // success or user object not exist
                case ErrorHelper.errorcode.Ok:
                case ErrorHelper.errorcode.ObjectNotExists:
                    // The body is built by hand as {"id":n}, not through SerializationHelper.
                    result = "{\"id\":" + count.ToString() + "}";
                    return new HttpResponseMessage(HttpStatusCode.OK)
                    {
                        Content = new StringContent(result, Encoding.UTF8,
                            "application/json")
                    };
                default:
                    return ErrorHelper.GetErrorResponse(ec);
            }
        }

        // DELETE api/<controller>/5
        /// <summary>
        /// Delete the card referenced by the integer id.
        /// There is no optional url parameter.
        /// </summary>
        /// <returns>{ &quot;Id&quot;: xx}</returns>
        /// <param name="id">Card id to be deleted</param>
        /// <response code="200">{ &quot;Success&quot;: true, &quot;Card&quot;:{&quot;Number&quot;: 0}}</response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        public HttpResponseMessage Delete(
            // Key of resource
            int id
            )
        {
            // check input
            if (id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);


            // get query object
            QueryHelper queryHelper = QueryHelper.NewQuery<Card>(string.Format("Id:'{0}'", id.ToString()), null, null, null, null);
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);

            // read old
            Card card;
            if (!raService.ReadOne<Card>(queryHelper, out card))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            if (card == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);


            Int32 count;
            // Deletion uses a new Card that carries only the Id. The earlier read is still needed,
            // because its FkUserNumber and BlockRegInfo drive the port fix below.
            if (!raService.DeleteOne<Card>(new Card() { Id = id }, out count))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            // Only -1 is treated as a database error. A count of 0 passes through to the port fix.
            if (count == -1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

            ErrorHelper.errorcode ec;
            string result;
            // fix user cards port registeration
            ec = raService.FixUserCardsPortRegister((int)card.FkUserNumber, card.BlockRegInfo == 0 ? true : (bool?)null);
            switch (ec)
            {
                // success or user object not exist
                case ErrorHelper.errorcode.Ok:
                // A missing user still counts as a successful delete, and the deleted id is echoed
                // back.
                case ErrorHelper.errorcode.ObjectNotExists:
                    result = "{\"id\":" + id.ToString() + "}";
                    return new HttpResponseMessage(HttpStatusCode.OK)
                    {
                        Content = new StringContent(result, Encoding.UTF8,
                            "application/json")
                    };
                default:
                    return ErrorHelper.GetErrorResponse(ec);
            }

        }


        // POST api/<controller>/validate/phoneshort
        /// <summary>
        /// Validate the PhoneShort in the JSON object according to the Validation
        /// rules defined for this entity.
        /// There is no optional url parameter
        /// </summary>
        /// <returns>Serialized <see cref="WValidateResult"/> object</returns>
        /// <param name="job">User JSON object to validate</param>
        /// <response code="200">Success: Return with IsValid and RejectList property in the body.
        /// <para>{ &quot;Success&quot;: true, &quot;Validation&quot;: { &quot;IsValid&quot;: true, &quot;RejectList&quot;: [ { &quot;name&quot;: &quot;string&quot;, &quot;code&quot;: 0 } ] }}</para>
        /// </response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        [Route("api/card/validate/phoneshort")]
        [HttpPost]
        public HttpResponseMessage ValidatePhoneShort(
            // Resource to update
            [FromBody]JObject job
            )
        {
            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);

            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // deserialize and convert resource
            WCard wCard = job.ToObject<WCard>();
            // A body that does not deserialize to a card is rejected before any validation runs.
            if (wCard == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // The type is forced to Generic before validating, so the PhoneShort rules for that
            // type apply whatever type the client sent.
            wCard.Type = (int)cardtype.Generic;

            WValidateResult wVresult = new WValidateResult();
            wVresult.IsValid = true;
            List<reject> result = ValidationHelperEls.ValidateCardPhoneShort(wCard);
            if (result != null)
            {
                wVresult.IsValid = false;
                wVresult.RejectList = result;
            }

            // conditional uniqueness validation for PhoneShort
            bool isDupPhoneShort;
            // The duplicate check runs even when the format check failed, so both rejects can
            // appear together.
            ErrorHelper.errorcode ec3 = raService.CheckCardPhoneShortDuplicate(WebConverter.ToCard(wCard), out isDupPhoneShort);
            if (ec3 != ErrorHelper.errorcode.Ok)
                return ErrorHelper.GetErrorResponse(ec3);

            if (isDupPhoneShort)
            {
                if (wVresult.RejectList == null)
                    wVresult.RejectList = new List<reject>();
                wVresult.IsValid = false;
                wVresult.RejectList.Add(new reject() { name = "PhoneShort", code = rejectcode.NotUnique });
            }
            // The first letter of each reject property name is lower-cased, matching the
            // lower-case names in this endpoint's documented sample.
            wVresult.RejectList = ValidationHelper.PropertiesToLower(wVresult.RejectList);


            string content = SerializationHelper.ToJson(wVresult);

            // return
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(content, Encoding.UTF8,
                    "application/json")
            };
        }

        // POST api/<controller>/validate/cardidentity
        /// <summary>
        /// Validate the CardIdentity in the JSON object according to the Validation
        /// rules defined for this entity.
        /// There is no optional url parameter
        /// </summary>
        /// <returns>Serialized <see cref="WValidateResult"/> object</returns>
        /// <param name="job">User JSON object to validate</param>
        /// <response code="200">Success: Return with IsValid and RejectList property in the body.
        /// <para>{ &quot;Success&quot;: true, &quot;Validation&quot;: { &quot;IsValid&quot;: true, &quot;RejectList&quot;: [ { &quot;name&quot;: &quot;string&quot;, &quot;code&quot;: 0 } ] }}</para>
        /// </response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        [Route("api/card/validate/cardidentity")]
        [HttpPost]
        public HttpResponseMessage ValidateCardIdentity(
            // Resource to update
            [FromBody]JObject job
            )
        {
            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);


            // deserialize and convert resource
            WCard wCard = job.ToObject<WCard>();
            // A body that does not deserialize to a card is rejected before any validation runs.
            if (wCard == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // The type is forced to ForeignersRestricted before validating, so the CardIdentity
            // rules for that type apply whatever type the client sent.
            wCard.Type = (int)cardtype.ForeignersRestricted;

            WValidateResult wVresult = new WValidateResult();
            wVresult.IsValid = true;
            List<reject> result = ValidationHelperEls.ValidateCardIdentity(wCard);
            if (result != null)
            {
                wVresult.IsValid = false;
                wVresult.RejectList = result;
            }

            // conditional uniqueness validation for CardIdentity
            bool isDupCardIdentity;
            // The database lookup runs regardless of the format result, and any error code ends
            // the request.
            ErrorHelper.errorcode ec3 = raService.CheckCardIdentityDuplicate(WebConverter.ToCard(wCard), out isDupCardIdentity);
            if (ec3 != ErrorHelper.errorcode.Ok)
                return ErrorHelper.GetErrorResponse(ec3);

            if (isDupCardIdentity)
            {
                if (wVresult.RejectList == null)
                    wVresult.RejectList = new List<reject>();
                wVresult.IsValid = false;
                wVresult.RejectList.Add(new reject() { name = "CardIdentity", code = rejectcode.NotUnique });
            }
            wVresult.RejectList = ValidationHelper.PropertiesToLower(wVresult.RejectList);


            string content = SerializationHelper.ToJson(wVresult);

            // return
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(content, Encoding.UTF8,
                    "application/json")
            };
        }

        // POST api/<controller>/validate
        /// <summary>
        /// Validate the Card in the JSON object according to the Validation
        /// rules defined for this entity.
        /// There is no optional url parameter
        /// </summary>
        /// <returns>Serialized <see cref="WValidateResult"/> object</returns>
        /// <param name="job">User JSON object to validate</param>
        /// <response code="200">Success: Return with IsValid and RejectList property in the body.
        /// <para>{ &quot;Success&quot;: true, &quot;Validation&quot;: { &quot;IsValid&quot;: true, &quot;RejectList&quot;: [ { &quot;Name&quot;: &quot;string&quot;, &quot;Code&quot;: 0 } ] }}</para>
        /// </response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        [Route("api/card/validate")]
        [HttpPost]
        public HttpResponseMessage ValidateCard(
            // Resource to update
            [FromBody]JObject job
            )
        {
            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);

            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);


            // deserialize and convert resource
            WCard wCard = job.ToObject<WCard>();
            // A body that does not deserialize to a card is rejected before any validation runs.
            if (wCard == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            WValidateResult wVresult = new WValidateResult();
            wVresult.IsValid = true;
            // Full card validation keeps the client's type as sent, unlike the single-field
            // endpoints.
            List<reject> result = ValidationHelperEls.ValidateCard(wCard);
            if (result != null)
            {
                wVresult.IsValid = false;
                wVresult.RejectList = result;
            }
            // conditional uniqueness validation for CardIdentity
            bool isDupCardIdentity;
            // CardIdentity is checked before PhoneShort, so its reject appears first in the list
            // when both fail.
            ErrorHelper.errorcode ec3 = raService.CheckCardIdentityDuplicate(WebConverter.ToCard(wCard), out isDupCardIdentity);
            if (ec3 != ErrorHelper.errorcode.Ok)
                return ErrorHelper.GetErrorResponse(ec3);

            if (isDupCardIdentity)
            {
                if (wVresult.RejectList == null)
                    wVresult.RejectList = new List<reject>();
                wVresult.IsValid = false;
                wVresult.RejectList.Add(new reject() { name = "CardIdentity", code = rejectcode.NotUnique });
            }

            // conditional uniqueness validation for PhoneShort
            bool isDupPhoneShort;
            // A separate entity is converted for each check, so the two checks never share one
            // instance.
            ec3 = raService.CheckCardPhoneShortDuplicate(WebConverter.ToCard(wCard), out isDupPhoneShort);
            if (ec3 != ErrorHelper.errorcode.Ok)
                return ErrorHelper.GetErrorResponse(ec3);

            if (isDupPhoneShort)
            {
                if (wVresult.RejectList == null)
                    wVresult.RejectList = new List<reject>();
                wVresult.IsValid = false;
                wVresult.RejectList.Add(new reject() { name = "PhoneShort", code = rejectcode.NotUnique });
            }

            // lower case first character of each property
            wVresult.RejectList = ValidationHelper.PropertiesToLower(wVresult.RejectList);


            string content = SerializationHelper.ToJson(wVresult);

            // return
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(content, Encoding.UTF8,
                    "application/json")
            };
        }

        // POST api/<controller>/validatelist
        /// <summary>
        /// Validate the Card in the JSON object according to the Validation
        /// rules defined for this entity.
        /// There is no optional url parameter
        /// </summary>
        /// <returns>Serialized <see cref="WValidateResult"/> object</returns>
        /// <param name="job">User JSON object to validate</param>
        /// <response code="200">Success: Return with IsValid and RejectList property in the body.
        /// <para>{ &quot;Success&quot;: true, &quot;Validation&quot;: { &quot;IsValid&quot;: true, &quot;RejectList&quot;: [ { &quot;Name&quot;: &quot;string&quot;, &quot;Code&quot;: 0 } ] }}</para>
        /// </response>
        /// <response code="201">Return with warning in body.</response> 
        /// <response code="403">When Http header access token is not valid, i.e., not found or expired, 
        /// Forbidden (403) status code and the following error body is returned:
        /// <para>{&quot;Message&quot;:&quot;Request not authorized&quot;}</para>
        /// <para>Your rest client should present user with login UI again, you can redirect user to login UI yourself or call web/logout to let Controller do it for you</para>
        /// </response> 
        /// <response code="404">Not Found.</response>
        [Route("api/card/validatelist")]
        [HttpPost]
        public HttpResponseMessage ValidateCardList(
            // Resource to update
            [FromBody]JObject job
            )
        {
            // URL query string
            NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.RequestUri.Query);

            // Http header for access token
            string accesstoken = nameValueCollection["accesstoken"];
            // check accesstoken
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Api controller testing
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);


            // deserialize and convert resource
            WCardRoot wCardRoot = job.ToObject<WCardRoot>();
            // A body that does not deserialize to the root object is rejected before its card list
            // is examined.
            if (wCardRoot == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // An empty or missing card list is rejected as invalid input instead of returning an
            // empty result list.
            if (wCardRoot.Cards == null || wCardRoot.Cards.Count() < 1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
                
            WValidateRoot wVRoot = new WValidateRoot();
            wVRoot.results = new List<WValidateResult>();

            foreach(var wCard in wCardRoot.Cards)
            {
                Card card = WebConverter.ToCard(wCard);

                WValidateResult wVresult = new WValidateResult();
                wVresult.IsValid = true;
                // RefId is copied so the caller can match each result to the card it sent. The
                // results list keeps the same order as the input.
                wVresult.RefId = wCard.RefId;
                List<reject> result = ValidationHelperEls.ValidateCard(wCard);
                if (result != null)
                {
                    wVresult.IsValid = false;
                    wVresult.RejectList = result;
                }


                // conditional uniqueness validation for PhoneShort
                // DB check
                bool isDupPhoneShort;
                // Any database error stops the whole batch and returns only that error. Results
                // already built for earlier cards are discarded.
                ErrorHelper.errorcode ec3 = raService.CheckCardPhoneShortDuplicate(card, out isDupPhoneShort);
                if (ec3 != ErrorHelper.errorcode.Ok)
                    return ErrorHelper.GetErrorResponse(ec3);

                // local check
                if(!isDupPhoneShort)
                {
                    // Trim is called without a null test, so every card in the batch needs a
                    // non-null PhoneShort. The same holds for each settingCard read below.
                    string localPhoneShort = wCard.PhoneShort.Trim();
                    // An empty or all-blank PhoneShort is never matched against the batch. Without
                    // this check, an empty prefix would match every other card.
                    if (localPhoneShort.Length > 0)
                    {
                        foreach (var settingCard in wCardRoot.Cards)
                        {
                            // self vs self, skip
                            if (wCard == settingCard)
                                continue;

                            // check dup phoneshort:
                            // result = settingCard.PhoneShort starts with wCard.PhoneShort
                            string settingPhoneShort = settingCard.PhoneShort.Trim();
                            // A shorter PhoneShort on the other card can never start with this
                            // card's value. Skipping it here also keeps the Substring call below
                            // within range.
                            if (settingPhoneShort.Length >= localPhoneShort.Length)
                            {
                                // The match is one-way: this card is flagged when its PhoneShort
                                // is a prefix of another card's. For example, "12" is flagged
                                // against "123", but "123" is not flagged against "12". Two equal
                                // values flag both cards, because each is a prefix of the other.
                                if (localPhoneShort.Equals(settingPhoneShort.Substring(0, localPhoneShort.Length)))
                                    isDupPhoneShort = true;
                            }

                        }
                    }
                }


                // check for duplication
                // result = this records phoneshort is a prefix of another card's PhoneShort
                if (isDupPhoneShort)
                {
                    if (wVresult.RejectList == null)
                        wVresult.RejectList = new List<reject>();
                    wVresult.IsValid = false;
                    wVresult.RejectList.Add(new reject() { name = "PhoneShort", code = rejectcode.NotUnique });
                }

                //check db
                ec3 = raService.CheckCardIdentityDuplicate(card, out bool isDupCardIdentity);
                if (ec3 != ErrorHelper.errorcode.Ok)
                    return ErrorHelper.GetErrorResponse(ec3);

                //local check
                if (!isDupCardIdentity)
                {
                    int dupCount = 0;
                    // Trim is called without a null test, so every card needs a non-null
                    // CardIdentity. Blank values are left out on both sides of the comparison.
                    string localCardIdentity = wCard.CardIdentity.Trim();
                    if (localCardIdentity.Length > 0)
                    {
                        foreach (var otherCard in wCardRoot.Cards)
                        {
                            // self vs self, skip
                            if (wCard == otherCard)
                                continue;

                            // check dup cardidentity:
                            // result = wCard.CardIdentity equals to otherCard.CardIdentity
                            string otherCardIdentity = otherCard.CardIdentity.Trim();
                            // Unlike PhoneShort, CardIdentity must match exactly after trimming.
                            // An empty value on the other card never counts toward the total.
                            if (otherCardIdentity.Length > 0 && localCardIdentity.Equals(otherCardIdentity))
                                dupCount++;

                        }
                    }

                    // The batch flags CardIdentity when any other card in the same batch carries
                    // the same trimmed value.
                    if(dupCount > 0)
                        isDupCardIdentity = true;

                }


                // check for duplication
                // result = this records cardidentity is exist in the other cards CardIdentity properties
                if (isDupCardIdentity)
                {
                    if (wVresult.RejectList == null)
                        wVresult.RejectList = new List<reject>();
                    wVresult.IsValid = false;
                    wVresult.RejectList.Add(new reject() { name = "CardIdentity", code = rejectcode.NotUnique });
                }


                // Each card gets exactly one result entry, whether it passed or not.
                wVRoot.results.Add(wVresult);

            }


            string content = SerializationHelper.ToJson(wVRoot);

            // return
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(content, Encoding.UTF8,
                    "application/json")
            };
        }
    }
}
