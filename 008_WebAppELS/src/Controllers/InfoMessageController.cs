/*
 * Serves info messages over ASP.NET Web API with search, single read, create, copy, update,
 * delete, removal of one attached document, and a validation dry run. Every action reads
 * accesstoken from the query string, resolves it with LoginHelper.GetToken and attaches a new
 * RaServiceEls to that session; all later reads and writes for the request go through that one
 * service object. A message row can point to a HeaderDocument and a main Document through foreign
 * keys, and it owns MessageRelation rows that link it to users or units. Create and Copy therefore
 * write the documents first, then the message with their keys, then the relations, which need the
 * new message Id. PDF bytes are never sent in a response: they are stored in HttpRuntime.Cache
 * under a random key returned as DocumentRef, and Create and Put turn that key back into bytes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.Http;
using WebAppELS.Models;

namespace WebAppELS.Controllers
{
    /// <summary>
    /// Each action builds its own RaServiceEls and holds no state between requests; the only shared
    /// state is the process-wide HttpRuntime.Cache used for PDF hand-off. A false return from any
    /// service call is reported to the client as AccessTokenInvalid. A null or out-of-range result
    /// is reported as DbError or ObjectNotExists.
    /// </summary>
    public class InfoMessageController : ApiController
    {
        /// <summary>
        /// Searches messages through the IWMessageSearchUnit view, with filter, include, order,
        /// offset and limit taken from the query string. The total count is returned only on
        /// request.
        /// </summary>
        [HttpGet]
        [Route("api/infomessage")]
        public HttpResponseMessage SearchUnit()
        {
            #region Access Token
            // The query string is parsed once and used both for the token and for all query
            // options below.
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            // A null token stops the request here, before any service object is created or any
            // database work is done.
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Attach
            RaServiceEls raService = new RaServiceEls();
            // The session must attach before any read or write. A new service object is created
            // for each request, so nothing attached here outlives the call.
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Query
            // All five query options pass straight from the client into QueryHelper. An option
            // that does not parse makes valid false, which is reported as QueryStringInvalid.
            QueryHelper queryHelper = QueryHelper.NewQuery<IWMessageSearchUnit>(query["filter"], query["include"], query["order"], query["offset"], query["limit"], true);
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            // Added after the client's own filter, so a client cannot widen the search to message
            // type 2. For example, rows with messagetype null, 0 or 1 are returned and rows with 2
            // are not.
            queryHelper.AddFilter("(messagetype is null or messagetype != 2)");

            long count;
            ICollection<InfoMessage> infoMessages;
            // The service fills the page of messages and count together. A false return means the
            // call itself failed, not that nothing matched.
            if (!raService.SearchMessageUnit(queryHelper, out infoMessages, out count))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // An empty collection is a valid result. Only a null collection is treated as a
            // database error.
            if (infoMessages == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            #endregion

            #region Result
            WInfoMessageRoot infoMessageRoot = new WInfoMessageRoot();

            string countstr = query["count"];
            // Only the exact lowercase text "true" adds Count to the response. "True", "1" or a
            // missing parameter leave it out.
            if (!String.IsNullOrEmpty(countstr) && countstr.Equals("true"))
                infoMessageRoot.Count = count;

            // With zero matches InfoMessages is left unset, so the response carries no converted
            // list rather than an empty one.
            if (infoMessages.Count > 0)
                infoMessageRoot.InfoMessages = WebConverter.ToWInfoMessage(infoMessages);

            string infoMessageRootJson = SerializationHelper.ToJson(infoMessageRoot);

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(infoMessageRootJson, Encoding.UTF8, "application/json")
            };
            #endregion
        }

        /// <summary>
        /// Returns one message by Id, with related data named in the optional include parameter. A
        /// PDF document is replaced by a cache key.
        /// </summary>
        [HttpGet]
        public HttpResponseMessage Get(int id)
        {
            #region Access Token
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Attach
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            // The filter is built from an int, so the quoted Id is always plain digits. Only the
            // include list comes from the client.
            QueryHelper queryHelper = QueryHelper.NewQuery<IWInfoMessage>("Id:'" + id.ToString() + "'", query["include"]);
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            InfoMessage infoMessage;
            if (!raService.ReadOne<InfoMessage>(queryHelper, out infoMessage))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // A message that cannot be found is reported as DbError here, while Put and Delete
            // report the same case as ObjectNotExists.
            if (infoMessage == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);


            WInfoMessage result = WebConverter.ToWInfoMessage(infoMessage);

            if (result.Document != null)
            {
                // Only PDF documents are moved out of the response. Other document types keep
                // their DocumentImage inline in the JSON.
                if (result.Document?.DocumentType == (int)DocumentType.Pdf)
                {
                    // The bytes come from the loaded entity, not from the converted object. The
                    // client gets a DocumentRef key it can send back to Create or Put within the
                    // cache lifetime instead of re-uploading the file.
                    result.Document.DocumentRef = SaveToCache(infoMessage.Document.DocumentImage);
                    result.Document.DocumentImage = null;
                }
            }

            string submissionJson = SerializationHelper.ToJson(result);

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(submissionJson, Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// Stores bytes in the application cache and returns the key. The key is a new Guid without
        /// dashes, so it is 32 hex characters, for example "3f2b...e9" with no separators. The
        /// entry expires 20 minutes after insertion whether or not it is read, because sliding
        /// expiration is off.
        /// </summary>
        private string SaveToCache(byte[] data)
        {
            string result = Guid.NewGuid().ToString().Replace("-", "");
            HttpRuntime.Cache.Add(result, data, null, DateTime.Now.AddMinutes(20), System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.Normal, null);
            return result;
        }

        /// <summary>
        /// Returns the cached bytes for a key, or null once the entry has expired or if the key was
        /// never stored. Create and Put treat null differently: Create stores it as the image, and
        /// Put's update path falls back to the existing image.
        /// </summary>
        private byte[] LoadFromCache(string key)
        {
            var cached = HttpRuntime.Cache[key];
            if (cached == null)
                return null;
            return (byte[])cached;
        }

        /// <summary>
        /// Duplicates a message as a new row. Both documents become new document rows and the user
        /// and unit links become new relations; the copy's response uses the client's include list.
        /// </summary>
        [HttpPost]
        [Route("api/infomessage/{id}/copy")]
        public HttpResponseMessage Copy(int id, [FromBody]JObject job)
        {
            #region Access Token
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Attach
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            // The includes are fixed here, ignoring the client's include parameter, because the
            // copy needs both documents and both relation views loaded.
            QueryHelper queryHelper = QueryHelper.NewQuery<IWInfoMessage>("Id:'" + id.ToString() + "'", "Document, HeaderDocument, VMessageUsers, VMessageUnits");
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            InfoMessage infoMessage;
            if (!raService.ReadOne<InfoMessage>(queryHelper, out infoMessage))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (infoMessage == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

            // Copy passes false to every create, so nothing is written with the RaSecurityField
            // marker and no clearing pass follows, unlike Create.
            bool signalDb = false;
            // Created time, publish start and publish end all get the same value, one day before
            // PatchHelper.SystemTime. The copy therefore starts with a zero-length publish window
            // dated the day before.
            string date = PatchHelper.GetDate(PatchHelper.SystemTime.AddDays(-1));
            infoMessage.TimePublishStart = date;
            infoMessage.TimePublishEnd = date;
            infoMessage.TimeCreated = date;

            if (infoMessage.HeaderDocument != null)
            {
                // Clearing Id and RaStamp makes the loaded header document, bytes included, go to
                // CreateOne as a new row instead of the source message's row.
                infoMessage.HeaderDocument.Id = 0;
                infoMessage.HeaderDocument.RaStamp = "";

                int id_header_doc;
                if (!raService.CreateOne<Document>(infoMessage.HeaderDocument, out id_header_doc, signalDb))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (id_header_doc < 1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                // The copy points at the newly created header document, not the one the source
                // message uses.
                infoMessage.FkHeaderDocument = id_header_doc;
            }
            // Reset before the optional document branch, so a source without a main document does
            // not leave the copy pointing at the source's key.
            infoMessage.FkDocument = 0;
            if (infoMessage.Document != null)
            {
                infoMessage.Document.Id = 0;
                infoMessage.Document.RaStamp = "";

                int id_doc;
                if (!raService.CreateOne<Document>(infoMessage.Document, out id_doc, signalDb))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (id_doc < 1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                infoMessage.FkDocument = id_doc;
            }

            #region Relations
            // Relations are collected now from the loaded views but saved only after the message
            // exists, because FkMessage needs the new message Id. Every copied link starts in the
            // UnsignedNew state, whatever state it had on the source.
            ICollection<MessageRelation> restRelations = new List<MessageRelation>();
            if (infoMessage.VMessageUsers != null && infoMessage.VMessageUsers.Count > 0)
            {
                MessageRelation messageRelation;
                foreach (var user in infoMessage.VMessageUsers)
                {
                    messageRelation = new MessageRelation();
                    messageRelation.State = (int)MessageRelationState.UnsignedNew;
                    messageRelation.RelationType = (int)MessageRelationType.User;
                    messageRelation.FkRelation = user.Id;
                    restRelations.Add(messageRelation);
                }
            }
            if (infoMessage.VMessageUnits != null && infoMessage.VMessageUnits.Count > 0)
            {
                MessageRelation messageRelation;
                foreach (var unit in infoMessage.VMessageUnits)
                {
                    messageRelation = new MessageRelation();
                    messageRelation.State = (int)MessageRelationState.UnsignedNew;
                    messageRelation.RelationType = (int)MessageRelationType.Unit;
                    messageRelation.FkRelation = unit.Id;
                    restRelations.Add(messageRelation);
                }
            }
            #endregion

            // The entity is stripped to the message row itself before insert. The documents
            // already have their own rows, and the relations are saved separately below.
            // MessageType is forced to 0 whatever the source had.
            infoMessage.Id = 0;
            infoMessage.RaStamp = "";
            infoMessage.Document = null;
            infoMessage.HeaderDocument = null;
            infoMessage.VMessageUsers = null;
            infoMessage.VMessageUnits = null;
            infoMessage.VMessageInfo = null;
            infoMessage.MessageType = 0;
            int id_infomesage;
            if (!raService.CreateOne<InfoMessage>(infoMessage, out id_infomesage, signalDb))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // An Id below 1 means no row was created, even though the call returned true.
            if (id_infomesage < 1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

            #region Relations
            if (restRelations.Count > 0)
            {
                int number_created_ins;

                foreach (MessageRelation messageRelation in restRelations)
                {
                    // Every pending relation gets the new message Id only now, once CreateOne has
                    // returned it.
                    messageRelation.FkMessage = id_infomesage;
                }

                if (!raService.SaveMany<MessageRelation>(restRelations, out number_created_ins, signalDb))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                // A partial save is treated as a database error. For example, 3 pending relations
                // with 2 reported saved returns DbError, and the rows that were saved stay in
                // place.
                if (restRelations.Count != number_created_ins)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            #endregion

            // The copy is re-read with the client's include list, so the response reflects what
            // was stored, not the in-memory entity.
            QueryHelper queryHelperRead = QueryHelper.NewQuery<InfoMessage>("Id:'" + id_infomesage.ToString() + "'", query["include"]);
            if (!queryHelperRead.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            InfoMessage written_infomessage;
            if (!raService.ReadOne<InfoMessage>(queryHelperRead, out written_infomessage))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (written_infomessage == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            var content = WebConverter.ToWInfoMessage(written_infomessage);
            if (content.Document != null)
            {
                // As in Get, a PDF document is swapped for a fresh cache key. Each response
                // therefore gets its own key, even for the same bytes.
                if (content.Document?.DocumentType == (int)DocumentType.Pdf)
                {
                    content.Document.DocumentRef = SaveToCache(written_infomessage.Document.DocumentImage);
                    content.Document.DocumentImage = null;
                }

            }

            string res = SerializationHelper.ToJson(content);
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(res, Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// Removes one attached document from a message. The route segment names which one:
        /// "headerdocument" or "document", in any letter case.
        /// </summary>
        [HttpDelete]
        [Route("api/infomessage/{id}/{doc}")]
        public HttpResponseMessage DocumentDelete(int id, string doc)
        {
            #region Check Input
            // Id 0 is rejected before the token is checked, so this error is returned even for
            // requests without a valid token.
            if (id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            #endregion

            #region Access Token
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Attach
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Read
            QueryHelper queryHelper = QueryHelper.NewQuery<IWInfoMessage>("Id:'" + id.ToString() + "'");
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            // type records which document was chosen: 1 for the header, 2 for the main document,
            // and 0 if the name matches neither. For example, "HeaderDocument" gives 1, while
            // "image" gives 0 and is rejected as InputInvalid.
            int type = 0;
            if (doc.ToLower().Equals("headerdocument"))
            {
                queryHelper.AddInclude("HeaderDocument");
                type = 1;
            }
            else if (doc.ToLower().Equals("document"))
            {
                queryHelper.AddInclude("Document");
                type = 2;
            }

            if (type == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);


            InfoMessage infomsg;
            if (!raService.ReadOne<InfoMessage>(queryHelper, out infomsg))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (infomsg == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            #endregion

            #region Delete Document
            // The key is taken before it is cleared on the entity. The entity with the cleared key
            // is written back after the document is deleted.
            int? fk_doc_id;
            if (type == 1)
            {
                fk_doc_id = infomsg.FkHeaderDocument;
                infomsg.FkHeaderDocument = null;
            }
            else
            {
                fk_doc_id = infomsg.FkDocument;
                infomsg.FkDocument = null;
            }

            // A message that exists but has no document of the chosen kind, with a key that is
            // null or 0, is reported as ObjectNotExists, and nothing is deleted.
            if (!fk_doc_id.HasValue || fk_doc_id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            int number_deleted;
            // The delete is given a Document carrying only the Id, because the document itself was
            // loaded only as an include and is not used here.
            if (!raService.DeleteOne<Document>(new Document { Id = fk_doc_id.Value }, out number_deleted))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (number_deleted == -1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);


            #endregion

            #region Update InfoMessage
            // number_deleted is reused here to hold the update count. -1 again means a database
            // error.
            if (!raService.UpdateOne<InfoMessage>(infomsg, out number_deleted))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (number_deleted == -1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            #endregion

            // The response is built by hand and echoes only the message Id, for example {"id":42}.
            string responsejson = "{\"id\":" + id.ToString() + "}";
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(responsejson, Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// Creates a message from the JSON body with a required header document, an optional main
        /// document and optional user and unit links. Writes are staged with the RaSecurityField
        /// marker unless the message's publish end is already past.
        /// </summary>
        [HttpPost]
        [Route("api/infomessage")]
        public HttpResponseMessage Create([FromBody]JObject job)
        {
            #region Check Input
            if (job == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            #endregion

            #region Access Token
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Attach
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            // The body is turned into the web model first. Validation runs on that model before
            // anything is converted to an entity or written.
            WInfoMessage infoMessageDto = job.ToObject<WInfoMessage>();
            if (infoMessageDto == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // The local title is always overwritten with MessageTitel, so any MessageTitelLocal
            // sent by the client is discarded.
            infoMessageDto.MessageTitelLocal = infoMessageDto.MessageTitel;

            // A message cannot target individual users and also have ShowWeb set to 1. For
            // example, one user with ShowWeb 1 fails with a Conflict reject on ShowWeb, while
            // units alone do not trigger this check.
            if (infoMessageDto.VMessageUsers?.Count > 0 && infoMessageDto.ShowWeb == 1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ValidationFailed, new List<reject>() { new reject("ShowWeb", ErrorHelper.rejectcode.Conflict, "1") });

            // A null reject list means the object passed. Any non-null list is turned into the
            // validation error response.
            List<reject> rejectList = ValidationHelperEls.ValidateInfoMessage(infoMessageDto);
            if (rejectList != null)
                return ValidationHelper.GetValidateError(rejectList);

            if (infoMessageDto.Document != null)
            {
                rejectList = ValidationHelperEls.ValidateDocument(infoMessageDto.Document);
                if (rejectList != null)
                    return ValidationHelper.GetValidateError(rejectList);
            }

            // Create requires a header document, unlike Put, where a missing header document
            // deletes the stored one.
            if (infoMessageDto.HeaderDocument == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            rejectList = ValidationHelperEls.ValidateDocument(infoMessageDto.HeaderDocument);
            if (rejectList != null)
                return ValidationHelper.GetValidateError(rejectList);


            // When signalDb is true, every create below is made as a staged write. The message is
            // saved with RaSecurityField "0" and cleared to null after readback.
            bool signalDb = true;
            // Publishing that has already ended is written without staging. For example, if the
            // system date compares greater than TimePublishEnd, signalDb becomes false. An empty
            // TimePublishEnd keeps staging on.
            if (!string.IsNullOrEmpty(infoMessageDto.TimePublishEnd) && PatchHelper.GetSystemDate().CompareTo(infoMessageDto.TimePublishEnd) == 1)
                signalDb = false;

            InfoMessage infoMessage = WebConverter.ToInfoMessage(infoMessageDto);

            if (infoMessage.HeaderDocument != null)
            {
                infoMessage.HeaderDocument.Id = 0;
                infoMessage.HeaderDocument.RaStamp = "";

                int id_header_doc;
                if (!raService.CreateOne<Document>(infoMessage.HeaderDocument, out id_header_doc, signalDb))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (id_header_doc < 1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                infoMessage.FkHeaderDocument = id_header_doc;
            }
            // Reset before the optional document branch, so a message without a main document is
            // stored with key 0.
            infoMessage.FkDocument = 0;
            if (infoMessage.Document != null)
            {
                infoMessage.Document.Id = 0;
                infoMessage.Document.RaStamp = "";

                // A DocumentRef from an earlier response replaces whatever image the converter
                // set. If the cache entry has expired, the document is stored with a null image.
                if (!string.IsNullOrEmpty(infoMessageDto.Document.DocumentRef))
                    infoMessage.Document.DocumentImage = LoadFromCache(infoMessageDto.Document.DocumentRef);

                int id_doc;
                if (!raService.CreateOne<Document>(infoMessage.Document, out id_doc, signalDb))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (id_doc < 1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                infoMessage.FkDocument = id_doc;
            }

            #region Relations
            ICollection<MessageRelation> restRelations = new List<MessageRelation>();
            if (infoMessage.VMessageUsers != null && infoMessage.VMessageUsers.Count > 0)
            {
                MessageRelation messageRelation;
                foreach (var user in infoMessage.VMessageUsers)
                {
                    messageRelation = new MessageRelation();
                    messageRelation.State = (int)MessageRelationState.UnsignedNew;
                    messageRelation.RelationType = (int)MessageRelationType.User;
                    messageRelation.FkRelation = user.Id;
                    restRelations.Add(messageRelation);
                }
            }
            if (infoMessage.VMessageUnits != null && infoMessage.VMessageUnits.Count > 0)
            {
                MessageRelation messageRelation;
                foreach (var unit in infoMessage.VMessageUnits)
                {
                    messageRelation = new MessageRelation();
                    messageRelation.State = (int)MessageRelationState.UnsignedNew;
                    messageRelation.RelationType = (int)MessageRelationType.Unit;
                    messageRelation.FkRelation = unit.Id;
                    restRelations.Add(messageRelation);
                }
            }
            #endregion

            infoMessage.Id = 0;
            infoMessage.RaStamp = "";
            infoMessage.Document = null;
            infoMessage.HeaderDocument = null;
            infoMessage.VMessageUsers = null;
            infoMessage.VMessageUnits = null;
            infoMessage.VMessageInfo = null;
            infoMessage.MessageType = 0;

            // Without staging, RaSecurityField keeps whatever value the converter gave it, and the
            // clearing pass below is skipped.
            if (signalDb)
                infoMessage.RaSecurityField = "0";

            // Null time fields are stored as empty strings. The same normalisation runs in Put
            // before its update.
            if (infoMessage.TimeCreated == null)
                infoMessage.TimeCreated = "";

            if (infoMessage.TimePublishStart == null)
                infoMessage.TimePublishStart = "";

            if (infoMessage.TimePublishEnd == null)
                infoMessage.TimePublishEnd = "";

            int id_infomesage;
            if (!raService.CreateOne<InfoMessage>(infoMessage, out id_infomesage, signalDb))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (id_infomesage < 1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

            #region Relations
            if (restRelations.Count > 0)
            {
                int number_created_ins;

                foreach (MessageRelation messageRelation in restRelations)
                {
                    messageRelation.FkMessage = id_infomesage;
                }

                // Relation saves follow the same staging flag as the message and documents.
                if (!raService.SaveMany<MessageRelation>(restRelations, out number_created_ins, signalDb))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (restRelations.Count != number_created_ins)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            #endregion

            // This query is built once and reused for the second read after the marker is cleared,
            // so both reads use the client's include list.
            QueryHelper queryHelper = QueryHelper.NewQuery<InfoMessage>("Id:'" + id_infomesage.ToString() + "'", query["include"]);
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            InfoMessage written_infomessage;
            if (!raService.ReadOne<InfoMessage>(queryHelper, out written_infomessage))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (written_infomessage == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            if (signalDb)
            {
                // The row is written back in full, with only the marker changed, and the count
                // must be at least 1.
                written_infomessage.RaSecurityField = null;
                int number_affected = 0;

                if (!raService.UpdateOne<InfoMessage>(written_infomessage, out number_affected))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (number_affected < 1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                written_infomessage = null;
                // Re-read so the response shows the row after the marker update, not the copy held
                // before that write.
                if (!raService.ReadOne<InfoMessage>(queryHelper, out written_infomessage))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);


                if (written_infomessage == null)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }

            var content = WebConverter.ToWInfoMessage(written_infomessage);
            if (content.Document != null)
            {
                if (content.Document?.DocumentType == (int)DocumentType.Pdf)
                {
                    // The returned PDF gets a new cache key even when the upload used a
                    // DocumentRef. The old key simply expires.
                    content.Document.DocumentRef = SaveToCache(written_infomessage.Document.DocumentImage);
                    content.Document.DocumentImage = null;
                }
            }

            string res = SerializationHelper.ToJson(content);
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(res, Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// Updates a message by merging the body into the stored state. It then syncs both
        /// documents and the user and unit relations with the request, and marks the writes with
        /// RaSecurityField "0" until they are cleared in the readback phase.
        /// </summary>
        [HttpPut]
        public HttpResponseMessage Put(int id, [FromBody]JObject job)
        {
            // These flags record which documents were updated in place, so the readback phase
            // knows which ones to clear the marker on.
            bool hasHeaderDocument = false;
            bool hasDocument = false;
            #region Check Input
            if (job == null || id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            #endregion

            #region Access Token
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Attach
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            // Two views of the body are used. infoMessageDto is the raw request, used for RaStamp,
            // documents and relations, while patched below is the stored message with the body
            // merged over it.
            WInfoMessage infoMessageDto = job.ToObject<WInfoMessage>();
            if (infoMessageDto == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            if (infoMessageDto.VMessageUsers?.Count > 0 && infoMessageDto.ShowWeb == 1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ValidationFailed, new List<reject>() { new reject("ShowWeb", ErrorHelper.rejectcode.Conflict, "1") });

            #region Query
            // Both documents are loaded with the message because the document steps compare the
            // request against them.
            QueryHelper queryHelper = QueryHelper.NewQuery<InfoMessage>("Id:'" + id.ToString() + "'", "HeaderDocument, Document");
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            InfoMessage infoMessage;
            if (!raService.ReadOne<InfoMessage>(queryHelper, out infoMessage))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (infoMessage == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            #endregion

            #region Patch and Validate
            WInfoMessage patched = WebConverter.ToWInfoMessage(infoMessage);
            // The stored message is converted to the web model and the body's fields are applied
            // over it. Fields the body leaves out keep their stored values.
            if (!PatchHelper.PatchObject<WInfoMessage>(job, ref patched))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            patched.MessageTitelLocal = patched.MessageTitel;

            // Optimistic concurrency: the body must carry the RaStamp the stored row has now. A
            // missing stamp, or one from an older read, is rejected as TimeStampInvalid before any
            // write.
            if (String.IsNullOrEmpty(infoMessageDto.RaStamp) || !infoMessage.RaStamp.Equals(infoMessageDto.RaStamp))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TimeStampInvalid);

            // The Id is forced to the route value, so a different Id in the body cannot redirect
            // the update.
            patched.Id = id;
            List<reject> rejectList = ValidationHelperEls.ValidateInfoMessage(patched);
            if (rejectList != null)
                return ValidationHelper.GetValidateError(rejectList);
            #endregion

            #region Data

            // The merged values go back into the loaded entity. The entity is only written after
            // the documents and relations have been handled.
            WebConverter.CopyToInfoMessage(ref infoMessage, patched);

            int number_affected;
            #region Header Document
            // A null HeaderDocument in the raw request deletes the stored one. This is the parsed
            // DTO, not the patched copy, so leaving the field out of the body has the same
            // effect as sending null.
            if (infoMessageDto.HeaderDocument == null)
            {
                if (infoMessage.HeaderDocument != null)
                {
                    // Delete header document
                    if (!raService.DeleteOne<Document>(infoMessage.HeaderDocument, out number_affected))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                    if (number_affected == -1)
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                    // The key is set to 0, not null as in DocumentDelete. The message update below
                    // persists it.
                    infoMessage.FkHeaderDocument = 0;
                }
            }
            else
            {
                // A header document present in the request is validated before it decides whether
                // to create or update.
                rejectList = ValidationHelperEls.ValidateDocument(infoMessageDto.HeaderDocument);
                if (rejectList != null)
                    return ValidationHelper.GetValidateError(rejectList);

                if (infoMessage.HeaderDocument == null)
                {
                    // Create header document
                    Document doc = WebConverter.ToDocument(infoMessageDto.HeaderDocument);
                    doc.Id = 0;
                    doc.RaStamp = "";
                    int doc_id;
                    // A newly created document always passes true, so it is staged regardless of
                    // publish dates. It is not part of the marker clearing below.
                    if (!raService.CreateOne<Document>(doc, out doc_id, true))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                    if (doc_id < 1)
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                    infoMessage.FkHeaderDocument = doc_id;
                }
                else
                {
                    // Update header document
                    Document doc = WebConverter.ToDocument(infoMessageDto.HeaderDocument);
                    doc.RaSecurityField = "0";
                    // Id and RaStamp come from the stored document, so the update always targets
                    // the document this message already owns, whatever Id the request carried.
                    doc.Id = infoMessage.HeaderDocument.Id;
                    doc.RaStamp = infoMessage.HeaderDocument.RaStamp;

                    if (!raService.UpdateOne<Document>(doc, out number_affected))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                    if (number_affected == -1)
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                    hasHeaderDocument = true;
                }
            }
            #endregion

            #region Document
            // The main document follows the same three cases as the header: null in the request
            // deletes it, new in the request creates it, and otherwise it is updated in place.
            if (infoMessageDto.Document == null)
            {
                if (infoMessage.Document != null)
                {
                    // Delete document
                    if (!raService.DeleteOne<Document>(infoMessage.Document, out number_affected))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                    if (number_affected == -1)
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                    infoMessage.FkDocument = 0;
                }
            }
            else
            {
                rejectList = ValidationHelperEls.ValidateDocument(infoMessageDto.Document);
                if (rejectList != null)
                    return ValidationHelper.GetValidateError(rejectList);

                if (infoMessage.Document == null)
                {
                    // Create document
                    Document doc = WebConverter.ToDocument(infoMessageDto.Document);
                    doc.Id = 0;
                    doc.RaStamp = "";

                    if (!string.IsNullOrEmpty(infoMessageDto.Document.DocumentRef))
                        doc.DocumentImage = LoadFromCache(infoMessageDto.Document.DocumentRef);

                    int doc_id;
                    if (!raService.CreateOne<Document>(doc, out doc_id, true))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                    if (doc_id < 1)
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                    infoMessage.FkDocument = doc_id;
                }
                else
                {
                    // Update document
                    Document doc = WebConverter.ToDocument(infoMessageDto.Document);
                    doc.Id = infoMessage.Document.Id;
                    doc.RaStamp = infoMessage.Document.RaStamp;
                    doc.RaSecurityField = "0";

                    if (!string.IsNullOrEmpty(infoMessageDto.Document.DocumentRef))
                        doc.DocumentImage = LoadFromCache(infoMessageDto.Document.DocumentRef) ?? infoMessage.Document.DocumentImage;

                    if (!raService.UpdateOne<Document>(doc, out number_affected))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                    if (number_affected == -1)
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

                    hasDocument = true;
                }
            }
            #endregion

            #region Relations
            // All stored relations of this message are loaded once, and both the user and unit
            // comparisons below work against this list.
            queryHelper = QueryHelper.NewQuery<MessageRelation>("FkMessage:'" + id.ToString() + "'");
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            ICollection<MessageRelation> messageRelations;
            if (!raService.ReadMany<MessageRelation>(queryHelper, out messageRelations))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (messageRelations == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

            List<MessageRelation> newRelations = new List<MessageRelation>();
            List<MessageRelation> deleteRelations = new List<MessageRelation>();
            // A null user list leaves user relations untouched, an empty list deletes them all,
            // and a non-empty list is diffed. For example, stored users 3 and 5 with requested
            // users 5 and 7 add a relation for 7 and delete the one for 3.
            if (infoMessageDto.VMessageUsers != null)
            {
                if (infoMessageDto.VMessageUsers.Count == 0)
                {
                    // Only user-type relations are removed here. Unit relations are handled by the
                    // separate unit block.
                    deleteRelations.AddRange(messageRelations.Where(r => r.RelationType == (int)MessageRelationType.User));
                }
                else
                {
                    // Add users
                    foreach (var user in infoMessageDto.VMessageUsers)
                    {
                        bool found = false;
                        // Matching needs both the relation type and the Id, because a user and a
                        // unit can share the same numeric Id.
                        foreach (MessageRelation mr in messageRelations)
                        {
                            if (mr.RelationType == (int)MessageRelationType.User && user.Id == mr.FkRelation)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // New relations get the route Id directly, because the message already
                            // exists, and they start as UnsignedNew.
                            newRelations.Add(new MessageRelation()
                            {
                                State = (int)MessageRelationState.UnsignedNew,
                                RelationType = (int)MessageRelationType.User,
                                FkMessage = id,
                                FkRelation = user.Id
                            });
                        }
                    }

                    // Remove user
                    foreach (MessageRelation mr in messageRelations)
                    {
                        // This is the reverse pass: a stored user relation whose Id is absent from
                        // the request is queued for deletion.
                        if (mr.RelationType == (int)MessageRelationType.User)
                        {
                            bool found = false;
                            foreach (var user in infoMessageDto.VMessageUsers)
                            {
                                if (user.Id == mr.FkRelation)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                deleteRelations.Add(mr);
                            }
                        }
                    }
                } 
            }

            // Units follow the same null, empty and diff rules as users, against the same stored
            // relation list.
            if (infoMessageDto.VMessageUnits != null)
            {
                if (infoMessageDto.VMessageUnits.Count == 0)
                {
                    deleteRelations.AddRange(messageRelations.Where(r => r.RelationType == (int)MessageRelationType.Unit));
                }
                else
                {
                    // Add units
                    foreach (var unit in infoMessageDto.VMessageUnits)
                    {
                        bool found = false;
                        foreach (MessageRelation mr in messageRelations)
                        {
                            if (mr.RelationType == (int)MessageRelationType.Unit && unit.Id == mr.FkRelation)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            newRelations.Add(new MessageRelation()
                            {
                                State = (int)MessageRelationState.UnsignedNew,
                                RelationType = (int)MessageRelationType.Unit,
                                FkMessage = id,
                                FkRelation = unit.Id
                            });
                        }
                    }

                    // Remove unit
                    foreach (MessageRelation mr in messageRelations)
                    {
                        if (mr.RelationType == (int)MessageRelationType.Unit)
                        {
                            bool found = false;
                            foreach (var unit in infoMessageDto.VMessageUnits)
                            {
                                if (unit.Id == mr.FkRelation)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                                deleteRelations.Add(mr);
                        }
                    }
                } 
            }

            #endregion
            if (infoMessage.TimeCreated == null)
                infoMessage.TimeCreated = "";

            if (infoMessage.TimePublishStart == null)
                infoMessage.TimePublishStart = "";

            if (infoMessage.TimePublishEnd == null)
                infoMessage.TimePublishEnd = "";

            // The message update carries the marker. The readback phase re-reads the row and
            // writes it again with the marker cleared.
            infoMessage.RaSecurityField = "0";

            if (!raService.UpdateOne<InfoMessage>(infoMessage, out number_affected))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Here any negative count is an error, while the document steps check only for -1.
            if (number_affected < 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

            #region Save relations
            // Deletes run before inserts. Each list holds only changes, so unchanged relations are
            // never touched.
            if (deleteRelations.Count > 0)
            {
                int number_deleted;
                if (!raService.DeleteMany<MessageRelation>(deleteRelations, out number_deleted))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (number_deleted == -1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            if (newRelations.Count > 0)
            {
                int num_saved;
                // New relations are saved with staging on, and the count must match exactly.
                if (!raService.SaveMany<MessageRelation>(newRelations, out num_saved, true))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (num_saved != newRelations.Count())
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            #endregion

            #endregion

            #region Readback

            // The message is re-read without includes only to clear its marker, then written back.
            queryHelper = QueryHelper.NewQuery<InfoMessage>("Id:'" + infoMessage.Id + "'");
            InfoMessage readback_infomessage;
            if (!raService.ReadOne<InfoMessage>(queryHelper, out readback_infomessage))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            readback_infomessage.RaSecurityField = null;

            if (!raService.UpdateOne<InfoMessage>(readback_infomessage, out number_affected))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Only documents that were updated in place carry the "0" marker set above, so only
            // those are cleared here. Newly created documents go through CreateOne with signalDb set
            // to true instead.
            if (hasHeaderDocument)
            {
                // infoMessage.HeaderDocument is the instance read at the start of Put, so its Id is
                // the existing document's Id and not one from the request.
                queryHelper = QueryHelper.NewQuery<Document>("Id:'" + infoMessage.HeaderDocument.Id + "'");
                if (!raService.ReadOne<Document>(queryHelper, out Document temp_doc))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                temp_doc.RaSecurityField = null;
                if (!raService.UpdateOne<Document>(temp_doc, out number_affected))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            if (hasDocument)
            {
                queryHelper = QueryHelper.NewQuery<Document>("Id:'" + infoMessage.Document.Id + "'");
                if (!raService.ReadOne<Document>(queryHelper, out Document temp_doc))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                temp_doc.RaSecurityField = null;
                if (!raService.UpdateOne<Document>(temp_doc, out number_affected))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }


            // The response read uses the client's include list, after all marker clearing has been
            // done.
            QueryHelper queryHelperRead = QueryHelper.NewQuery<IWInfoMessage>("Id:'" + id.ToString() + "'", query["include"]);
            if (!queryHelperRead.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            InfoMessage written_infomessage;
            if (!raService.ReadOne<InfoMessage>(queryHelperRead, out written_infomessage))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (written_infomessage == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            var content = WebConverter.ToWInfoMessage(written_infomessage);
            if (content.Document != null)
            {
                // As in the other responses, a PDF document is handed back as a cache key instead
                // of bytes.
                if (content.Document?.DocumentType == (int)DocumentType.Pdf)
                {
                    content.Document.DocumentRef = SaveToCache(written_infomessage.Document.DocumentImage);
                    content.Document.DocumentImage = null;
                }

            }
            string responsejson = SerializationHelper.ToJson(content);
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(responsejson, Encoding.UTF8, "application/json")
            };
            #endregion
        }

        /// <summary>
        /// Deletes a message and everything attached to it. Relations go first, then the header
        /// document and the main document, and the message row last.
        /// </summary>
        public HttpResponseMessage Delete(int id)
        {
            #region Check Input
            // Id 0 is rejected before the token is checked.
            if (id == 0)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            #endregion

            #region Access Token
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Attach
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Query and Delete
            // Both documents are loaded so they can be deleted by entity. The relation views are
            // included as well, but the relations are deleted from their own query below.
            QueryHelper queryHelper = QueryHelper.NewQuery<IWInfoMessage>("Id:'" + id.ToString() + "'", "HeaderDocument, Document, VMessageUsers, VMessageUnits");
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            InfoMessage infoMessage;
            if (!raService.ReadOne<InfoMessage>(queryHelper, out infoMessage))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (infoMessage == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            #region Relations
            // Relations are fetched by FkMessage directly, so every relation row of the message is
            // removed, whatever its type.
            queryHelper = QueryHelper.NewQuery<MessageRelation>("FkMessage:'" + id.ToString() + "'");
            if (!queryHelper.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            ICollection<MessageRelation> messageRelations;
            if (!raService.ReadMany<MessageRelation>(queryHelper, out messageRelations))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (messageRelations == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

            int number_deleted;
            // With no relations the delete call is skipped, and number_deleted stays unassigned
            // until a document or the message is deleted.
            if (messageRelations.Count > 0)
            {
                if (!raService.DeleteMany<MessageRelation>(messageRelations, out number_deleted))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (number_deleted == -1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            if (infoMessage.HeaderDocument != null)
            {
                if (!raService.DeleteOne<Document>(infoMessage.HeaderDocument, out number_deleted))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (number_deleted == -1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            if (infoMessage.Document != null)
            {
                if (!raService.DeleteOne<Document>(infoMessage.Document, out number_deleted))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

                if (number_deleted == -1)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            #endregion

            // The message row is removed last, after every row that refers to it.
            if (!raService.DeleteOne<InfoMessage>(infoMessage, out number_deleted))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            if (number_deleted == -1)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            #endregion

            string responsejson = "{\"id\":" + id.ToString() + "}";
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(responsejson, Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// Runs the same message validation as Create and Put without writing anything. It always
        /// answers 200 with IsValid and the reject list. Documents and the ShowWeb and users
        /// conflict are not checked here.
        /// </summary>
        [HttpPost]
        [Route("api/infomessage/validate")]
        public HttpResponseMessage ValidateInfoMessage([FromBody]JObject job)
        {
            #region Access Token
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Attach
            RaServiceEls raService = new RaServiceEls();
            if (!raService.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            #endregion

            #region Data
            WInfoMessage infoMessageDto = job.ToObject<WInfoMessage>();
            if (infoMessageDto == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);


            WValidateResult validateresult = new WValidateResult();
            // IsValid starts true and is cleared only when the validator returns a reject list.
            validateresult.IsValid = true;

            List<reject> rejectList = ValidationHelperEls.ValidateInfoMessage(infoMessageDto);
            if (rejectList != null)
            {
                validateresult.IsValid = false;
                validateresult.RejectList = rejectList;
            }


            // The reject list goes through PropertiesToLower before serialization, whether or not
            // validation failed.
            validateresult.RejectList = ValidationHelper.PropertiesToLower(validateresult.RejectList);

            string result = SerializationHelper.ToJson(validateresult);

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(result, Encoding.UTF8, "application/json")
            };
            #endregion
        }
    }
}
