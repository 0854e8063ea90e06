using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Net;
using System.Net.Http;
using System.Collections.Specialized;

using WebAppELS.Models;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;
using DaldaLia.M5.LanguageServices;
using Newtonsoft.Json.Linq;
// LINQ to JSON
// https://www.newtonsoft.com/json/help/html/LINQtoJSONSaveLoadJsonConvert.htm

namespace WebAppELS.Controllers
{
	/// <summary>
	/// Every action first resolves the access token and attaches it to a new RaServiceEls session.
	/// A false return from a service call is mapped to AccessTokenInvalid, while a null result or a
	/// -1 count or row number is mapped to DbError or ObjectNotExists. Multi-step writes are not
	/// rolled back when a later step fails.
	/// </summary>
	public class UserController : ApiController
	{
		/// <summary>Get list of users.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="filter">Apply filter or list all users if not set</param>
		/// <param name="include">Which sub records to include, comma separated _id of record types, empty to get no sub record</param>
		/// <param name="order">Property to sort result on</param>
		/// <param name="offset">Get result from specific offset</param>
		/// <param name="limit">Get result for number of items</param>
		/// <param name="count">Set true to return total count records at root level</param>
		/// <returns>BaseResult as JSON with BaseResult.Users set, or error</returns>
		[HttpGet]
		public HttpResponseMessage Get()
		{
			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			QueryHelper queryHelper = QueryHelper.NewQuery<IWUser>(query["filter"], query["include"], query["order"], query["offset"], query["limit"]);
			if (!queryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Results default to ascending last name when no order is given, so paging is stable
			// across requests.
			if (string.IsNullOrEmpty(queryHelper.order))
			{
				// Sort on name if not order is set
				queryHelper.AddOrder("LastName ASC");
			}

			long count = 0;
			WUserRoot root = new WUserRoot();
			string countQuery = query["count"];
			// The total count is only computed when count is exactly "true". Any other value
			// leaves Count unset. A count of -1 means a database error.
			if (!string.IsNullOrEmpty(countQuery) && countQuery.Equals("true"))
			{
				if (!ras.ReadCount<VElsUser>(queryHelper, out count))
                {
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                }

				if (count == -1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}

				root.Count = count;
			}

			if (!ras.ReadMany<VElsUser>(queryHelper, out ICollection<VElsUser> users))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (users == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			foreach (VElsUser user in users)
			{
				// Cards are sorted by name in place before conversion, so the client sees them in
				// a fixed order.
				if (user.Cards != null)
				{
					user.Cards = user.Cards.OrderBy(o => o.Name).ToList();
				}
			}

			ICollection<WUser> wusers = users.ToWUser();
			// An empty result leaves Users null instead of an empty list.
			root.Users = null;
			if (wusers.Count() > 0)
			{
				root.Users = wusers;
			}

			string json = SerializationHelper.ToJson(root);
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>
		/// Get user count
		/// </summary>
		///
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="filter">Apply filter for user selection if needed</param>
		/// <param name="include">Which sub records to include, comma separated _id of record types, empty to get no sub record</param>
		///
		/// <returns>BaseResult, Count count</returns>
		[HttpGet]
		[Route("api/user/count")]
		public HttpResponseMessage GetCount()
		{
			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			QueryHelper queryHelper = QueryHelper.NewQuery<IWUser>(query["filter"], query["include"], query["order"], query["offset"], query["limit"]);
			if (!queryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			long count = 0;
			WUserRoot root = new WUserRoot();
			if (!ras.ReadCount<RaEntityFrameworkContext.Fenvatia.Models.User>(queryHelper, out count))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (count == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			root.Count = count;

			string json = SerializationHelper.ToJson(root);
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>
		/// Search for users based on card properties.
		/// </summary>
		//
		// [Any one card may match query property] (This approach is used for GetMany)
		// 
		// Query: { IW: {{card: {property:value} } } }
		// Exemple: GET: http://example.com/els/api/user/card?filter=Text:'*pet*'
		// 
		// [All cards must match query property]
		// 
		// Query: { IW: {{property:value` , ` `` {property2:value2}`} } }
		// Exemple: GET: http://example.com/els/api/card?filter=Text:'pet*',MisteryCode:'*123'
		//
		// 1. Name:'pet*',Owner:'Anders*' matches all cards with readername "pet*" and Name like 'Anders*'
		// 2. (Name:'pet*'),(Name:'Anders*') matches all cards with readername "pet*"" or Name like 'Anders*''
		// 3. '(Name:'*pet*'),(Name:'*Anders*') matches all cards with readername "pet*"" or Name like 'Anders*'
		//
		// Notice the single quote surrounding the query value. Same as in 'IW' queries.
		//
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="filter">Apply filter for card selection. Card properties, object in structure are separated with comma, see examples above.</param>
		/// <param name="include">Which sub records to include, comma separated _id of record types, empty to get no sub record</param>
		/// <param name="order">Property to sort result on</param>
		/// <param name="offset">Get result from specific offset</param>
		/// <param name="limit">Get result for number of items</param>
		/// <param name="count">Set true to return total count records at root level</param>
		/// <returns>Ok, InputNotValid, InputInvalid, DbError, NoAccess, Internal http statuscode.</returns>
		/// <remarks>Searching for users without Include from User is meaningless. User is the only item returned when Include is not set.</remarks>
		[HttpGet]
		[Route("api/user/card")]
		public HttpResponseMessage SearchCard()
		{
			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// The final true argument builds the query for card-based user search, which matches
			// users through their cards.
			QueryHelper queryHelper = QueryHelper.NewQuery<IWCardUser>(query["filter"], query["include"], query["order"], query["offset"], query["limit"], true);
			if (!queryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.SearchCardUsers(queryHelper, out ICollection<WUser> users, out long count))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (users == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			foreach (WUser user in users)
			{
				if (user.Cards != null)
				{
                    user.Cards = user.Cards.OrderBy(o => o.Name).ToList();
				}
			}

			WUserRoot root = new WUserRoot();
			string countQuery = query["count"];
			// The count from the search is always computed but only returned when count is "true".
			if (!string.IsNullOrEmpty(countQuery) && countQuery.Equals("true"))
			{
				root.Count = count;
			}

			root.Users = null;
			if (users.Count() > 0)
			{
				root.Users = users;
			}

			string json = SerializationHelper.ToJson(root);
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>Get user by query.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="filter">Apply filter or list all users if not set</param>
		/// <returns>BaseResult, UserRoot as JSON</returns>
		[HttpGet]
		public HttpResponseMessage Get(int id)
		{
			// Id 0 is never a stored user and is rejected before any session work.
			if (id == 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];
			string include = query["include"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// The lookup is built as an Id filter so it goes through the same query validation and
			// include handling as list requests.
			QueryHelper qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), include, null, null, null);

			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!ras.ReadOne<VElsUser>(qh, out VElsUser user))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (user == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			string json = SerializationHelper.ToJson(user.ToWUser());
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>Get users on booking, no order.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="filter">Apply filter or list all users if not set</param>
		/// <param name="include">Which sub records to include, comma separated _id of record types, empty to get no sub record</param>
		/// <param name="offset">Get result from specific offset</param>
		/// <param name="limit">Get result for number of items</param>
		/// <param name="count">Set true to return total count records at root level</param>
		/// <returns>BaseResult as JSON with BaseResult.Users set, or error</returns>
		[HttpGet]
		[Route("api/user/bookusers")]
		public HttpResponseMessage GetBookingUsers()
		{
			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Booking users are always ordered by LastName. Client order and include values are
			// ignored.
			QueryHelper queryHelper = QueryHelper.NewQuery<WBookUser>(query["filter"], null, "LastName", query["offset"], query["limit"]);
			if (!queryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!ras.ReadMany<VElsBookUser>(queryHelper, out ICollection<VElsBookUser> users))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (users == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			long count = 0;
			WBookUserRoot root = new WBookUserRoot();
			string countQuery = query["count"];
			if (!string.IsNullOrEmpty(countQuery) && countQuery.Equals("true"))
			{
				if (!ras.ReadCount<VElsBookUser>(queryHelper, out count))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (count == -1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}

				root.Count = count;
			}

			root.BookUsers = users.ToWBookUser();

			string json = SerializationHelper.ToJson(root);
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		#region Edit

		/// <summary>
		/// Edit user data.
		/// </summary>
		/// 
		/// <remarks>Request with JSON in body, only property in object User manipulate city</remarks>
		/// <remarks>PATCH http://127.0.0.1:10006/api/user/3?accesstoken={token}</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>PATCH /api/user/3?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// <remarks>Content-Type: application/json; charset=utf-8</remarks>
		/// <remarks>{"User":{"Address" : "Edited adress" }}</remarks>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="id">If of record to edit</param>
		/// <param name="User">Fields to edit, user is the root, but write only field is Cards sub record</param>
		/// 
		/// <returns>Ok with User as JSON or error, TimeStampInvalid, ObjectNotExists, DbError</returns>
		[HttpPatch]
		public HttpResponseMessage Patch(int id, [FromBody]JObject job)
		{
			if ((job == null) || (id == 0))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			QueryHelper qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), null, null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<User>(qh, out User user))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (user == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			WUser wuser = user.ToWUser();

			if (!PatchHelper.PatchObject<WUser>(job, ref wuser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			// Optimistic concurrency check. The patched object must carry the RaStamp the client
			// last read, and it must equal the stored stamp. A missing stamp counts as a mismatch.
			if (job.GetValue("RaStamp", StringComparison.OrdinalIgnoreCase) == null || string.IsNullOrEmpty(wuser.RaStamp) || !user.RaStamp.Equals(wuser.RaStamp))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TimeStampInvalid);
			}

			// The id from the route is forced onto the patched object, so a body cannot redirect
			// the update to another record.
			wuser.Id = id;
			List<reject> rejects = ValidationHelperEls.ValidateUser(wuser);
			if (rejects != null)
			{
				return ValidationHelper.GetValidateError(rejects);
			}

			WebConverter.CopyToUser(ref user, wuser);

			if (!ras.CheckUserApartmentLastName(user, out User eUser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// CheckUserApartmentLastName returns a user with Id > 0 when another user already
			// holds the same last name. That is reported as a NotUnique reject on LastName.
			if (eUser.Id > 0)
			{
				//{"RejectList":[{"Name":"LastName","Code":5,"Value":""}]}
				return ValidationHelper.GetValidateError(new reject { name = "LastName", code = (int)ModelErrorCode.NotUnique });
			}

			if (!ras.UpdateOne<User>(user, out int records))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (records < 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// Card port registers are adjusted after the user update. ObjectNotExists is treated
			// like Ok, so the updated user is still returned. Any other code is returned as the
			// error.
			ErrorHelper.errorcode error = ras.FixUserCardsPortRegister(id, wuser.ShowRegister);
			switch (error)
			{
				case ErrorHelper.errorcode.Ok:
				case ErrorHelper.errorcode.ObjectNotExists:
					qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), query["include"], null, null, null);
					if (!qh.valid)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
					}

					if (!ras.ReadOne<VElsUser>(qh, out VElsUser euser))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (euser == null)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
					}

					string json = SerializationHelper.ToJson(euser.ToWUser());
					HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
					{
						Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
					};

					return response;
			}

			return ErrorHelper.GetErrorResponse(error);
		}

		// Skapa utifrån befintlig användare med inlästa kort.
		// Rensa fält enligt skapa ny användare med kort.
		// Ny kortgrupp skapas, dock alltid skapas ny FkUser
		//
		/// <summary>
		/// Create copy of user.
		/// </summary>
		/// 
		/// <remarks>Unique key is taken from body JSON as lastname, creates unique record with F key</remarks>
		/// <remarks>Request with JSON in body contain User structure with only lasname set.</remarks>
		/// <remarks>POST http://127.0.0.1:10006/api/user/1/createcopy?accesstoken={token}</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>POST /api/user/15/createcopy?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// <remarks>Content-Type: application/json; charset=utf-8</remarks>
		/// <remarks>{"User":{"LastName" : "NamnNamn", "Cards" : [ { "Name" : "CardName", "BlockAccessInfo": 14, "BlockRegInfo": 15, "Serial": "serial" } ]}}</remarks>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="id">If of record to read</param>
		/// <param name="User">Fields to edit, user is the root, but write only field is Cards sub record</param>
		/// 
		/// <returns>Ok something</returns>
		[HttpPost]
		[Route("api/user/{id}/createcopy")]
		public HttpResponseMessage Copy(int id, [FromBody]JObject job)
		{
			if (id == 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			if (!LanguageHelper.GetRaServerLangCode(query["lang"], out DaldaLia.M5.LanguageServices.Language language))
			{
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			QueryHelper qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), "Cards", null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<User>(qh, out User eUser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (eUser == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			// The source id is kept before eUser.Id is reset to 0. The card group lookup below
			// must use the original user.
			int userId = eUser.Id;

			string strFilter = "FkUser:'{0}'";
			qh = QueryHelper.NewQuery<ZBookCardGroup>(string.Format(strFilter, userId.ToString()), null, null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<ZBookCardGroup>(qh, out ZBookCardGroup eBookCardGroup))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// The source record is turned into a new-user template. Identity, stamp, dates, status
			// and personal fields are cleared, and RefGuid is always regenerated.
			eUser.Id = 0;
			eUser.RaStamp = "";
			eUser.StartDate = null;
			eUser.EndDate = null;
			eUser.Status = (int)ElsUserStatus.Active;

			eUser.FirstName = "";

			eUser.Address = null;
			eUser.City = null;
			eUser.PostalCode = null;
			eUser.Phone1 = null;
			eUser.Phone2 = null;
			eUser.Phone3 = null;
			eUser.PhoneConnectionNumber = null;
			eUser.PhoneConnectionText = null;
			eUser.PathPhotoFile = null;
			eUser.Email = "";
			eUser.EmploymentNumber = null;
			eUser.EmploymentText = null;
			eUser.Extra = null;
			eUser.WebPassword = null;
			eUser.RefGuid = Guid.NewGuid();
			eUser.RefId = null;

			int newBookCardGroupId = 0;
			if (eBookCardGroup != null)
			{
				eBookCardGroup.Id = 0;
				eBookCardGroup.RaStamp = "";
				eBookCardGroup.Balance = 0.0d;
				eBookCardGroup.User = null;
				eBookCardGroup.FkUser = null;
				// The copied group gets a zero balance and no owner. It is linked to the copied
				// user only after that user has been created.
				if (!ras.CreateOne<ZBookCardGroup>(eBookCardGroup, out newBookCardGroupId, true))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (newBookCardGroupId < 1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}
			}

			if (eUser.Cards != null)
			{
				for (int i = 0; i < eUser.Cards.Count; i++)
				{
					// Card identities, PIN codes and phone numbers are cleared. The copy's cards
					// therefore cannot collide with the source's unique card values.
					eUser.Cards.ToList()[i].Id = 0;
					eUser.Cards.ToList()[i].RaStamp = "";
					eUser.Cards.ToList()[i].PinCode = "";
					eUser.Cards.ToList()[i].CardIdentity = "";
					Array.Clear(eUser.Cards.ToList()[i].CardIdentityRaw, 0, eUser.Cards.ToList()[i].CardIdentityRaw.Length);
					eUser.Cards.ToList()[i].PhoneTele = "";
					eUser.Cards.ToList()[i].PhoneTeleAll = "";
					eUser.Cards.ToList()[i].PhoneShort = "";
					eUser.Cards.ToList()[i].FkUserNumber = 0;
					eUser.Cards.ToList()[i].BookCardGroup = null;
					// CampingBookView cards also lose FieldEx1 and FieldEx2.
					if (eUser.Cards.ToList()[i].Type == (int)CardType.CampingBookView)
					{
						eUser.Cards.ToList()[i].FieldEx1 = "";
						eUser.Cards.ToList()[i].FieldEx2 = "";
					}

					// Only cards that had a group are moved to the new group. Cards without a
					// group keep their zero key.
					if (newBookCardGroupId > 0 && eUser.Cards.ToList()[i].FkBookCardGroup > 0)
					{
						eUser.Cards.ToList()[i].FkBookCardGroup = newBookCardGroupId;
					}
				}
			}


			// With a body, the copy is patched and validated like a normal edit. Without one, a
			// name is generated from the source last name.
			if (job != null)
			{
				WUser wuser = eUser.ToWUser();

				if (!PatchHelper.PatchObject<WUser>(job, ref wuser))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
				}

				List<reject> rejects = ValidationHelperEls.ValidateUser(wuser);
				if (rejects != null)
				{
					return ValidationHelper.GetValidateError(rejects);
				}

				WebConverter.CopyToUser(ref eUser, wuser);
			}
			else if (job == null)
			{
				// Autogenorera namn
				eUser.LastName = eUser.LastName.Trim();
				// The name is cut to 90 characters before each increment step. The text that
				// IncrementNameCopy appends then has room within the field length.
				if (eUser.LastName.Length > 90)
				{
					eUser.LastName = eUser.LastName.Substring(0, 90);
				}

				// At most 20 increments are tried. If none is free, the loop ends with the 20th
				// name, and the apartment-name check below then reports it as NotUnique.
				for (int i = 20; i > 0; i--)
				{
					eUser.LastName = PatchHelper.IncrementNameCopy(eUser.LastName);

					if (!ras.CheckUniqueLastName(eUser, out User newLastNameUser))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					// An Id of 0 from CheckUniqueLastName means no user holds that name.
					if (newLastNameUser.Id == 0)
					{
						break;
					}
				}
			}

			// These are applied again after the patch, so body values for Id, RaStamp, EndDate and
			// Status are always overridden. The copy always starts as an open, status 0 record.
			eUser.Id = 0;
			eUser.RaStamp = "";
			eUser.EndDate = null;
			eUser.Status = (int)ElsUserStatus.Active;
			// A missing StartDate defaults to today's date with no time part.
			if (eUser.StartDate == null)
			{
				string stringDate = PatchHelper.GetDate(PatchHelper.SystemTime);
				eUser.StartDate = PatchHelper.GetDateTime(stringDate);
			}

			if (!ras.CheckUserApartmentLastName(eUser, out User existingUser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (existingUser.Id > 0)
			{
				return ValidationHelper.GetValidateError(new reject { name = "LastName", code = (int)ModelErrorCode.NotUnique, value = eUser.LastName });
			}

			if (!ras.CreateOne<User>(eUser, out int newUserId, true))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (newUserId < 1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// Connect the new card group to the new user
			if (newBookCardGroupId > 0)
			{
				qh = QueryHelper.NewQuery<ZBookCardGroup>(string.Format("Id:'{0}'", newBookCardGroupId.ToString()), null, null, null, null);
				if (!qh.valid)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
				}

				if (!ras.ReadOne<ZBookCardGroup>(qh, out eBookCardGroup))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (eBookCardGroup == null)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}

				eBookCardGroup.FkUser = newUserId;
				if (!ras.UpdateOne<ZBookCardGroup>(eBookCardGroup, out int records))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (records < 1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}
			}

			if (!ras.GetELSDebCamping(out int campingApp))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (campingApp == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// Camping check-in only runs when the camping setting is 1 and the user has a non-zero
			// price list. The time is midnight of the start date, for example 20211212 becomes
			// 20211212000000.
			if (campingApp == 1)
			{
				if (eUser.FkDEBPriceList.HasValue && eUser.FkDEBPriceList != 0)
				{
					if (!ras.CampingCheckIn(newUserId, PatchHelper.GetDate(eUser.StartDate) + "000000", out bool callRes))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (!callRes)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
					}
				}
			}

			// Get new user
			qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", newUserId.ToString()), query["include"], null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<VElsUser>(qh, out VElsUser euser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (euser == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			string json = SerializationHelper.ToJson(euser.ToWUser());
			HttpResponseMessage res = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return res;
		}

		#endregion Edit

		#region Camping Debit

		/// <summary>Debit info.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="filter">Apply filter or list all users if not set</param>
		/// <returns>BaseResult, ResultPair as JSON</returns>
		[HttpGet]
		[Route("api/user/{id}/debit")]
		public HttpResponseMessage DebitInfo(int id)
		{
			RaServiceEls ras = new RaServiceEls();
			HttpResponseMessage resp = LoginHelper.StartSession(ras, Request);
			if (resp != null)
			{
				return resp;
			}

			ResultPair<int, bool> res = new ResultPair<int, bool>(id, ras.HasDebit(id));
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(SerializationHelper.ToJson(res), System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>Balance info.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="filter">Apply filter or list all users if not set</param>
		/// <returns>BaseResult, ResultTriple as JSON</returns>
		[HttpGet]
		[Route("api/user/{id}/balance")]
		public HttpResponseMessage Balance(int id)
		{
			RaServiceEls ras = new RaServiceEls();
			HttpResponseMessage resp = LoginHelper.StartSession(ras, Request);
			if (resp != null)
			{
				return resp;
			}

			string q = string.Format("FkUser:'{0}'", id.ToString());
			QueryHelper qhel = QueryHelper.NewQuery<ZBookCardGroup>(q, null, null, null, null);
			if (!qhel.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<ZBookCardGroup>(qhel, out ZBookCardGroup eBookCardGroup))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (eBookCardGroup == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			// The balance is returned with its last calculation time. A missing LastCalc is
			// returned as an empty string.
			ResultTriple<int, double?, string> ret = new ResultTriple<int, double?, string>(id, eBookCardGroup == null ? 0.0d : eBookCardGroup.Balance, eBookCardGroup.LastCalc == null ? "" : eBookCardGroup.LastCalc);
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(SerializationHelper.ToJson(ret), System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>
		/// Load balance for camping user.
		/// </summary>
		///
		/// <remarks>POST http://127.0.0.1:10006/api/user/35/loadbalance?accesstoken={token}</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>POST /api/user/35/loadbalance?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// <remarks>Content-Type: application/json; charset=utf-8</remarks>
		/// <remarks>{"Time": "000000000000", "Cashier" : "name", "Amount":{"5} }</remarks>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="id">User id</param>
		/// <param name="t">Transaction stemping in, Time set automatically if missing. Format yyyymmddhhmmss</param>
		/// <param name="Amount">Amount to add to balance (of MIT)</param>
		/// 
		/// <returns>Balance transaction JSON body with set Time</returns>
		[HttpPost]
		[Route("api/user/{id}/loadbalance")]
		public HttpResponseMessage LoadBalance(int id, [FromBody]JObject job)
		{
			if (id == 0 || job == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			WTransaction wt = job.ToObject<WTransaction>();
			if (wt == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			// A missing text defaults to "LoadBalance", and a missing time defaults to now in
			// yyyyMMddHHmmss. The body returned to the client shows the values actually used.
			if (wt.Text == null)
			{
				wt.Text = "LoadBalance";
			}

			if (wt.Time == null)
			{
				wt.Time = string.Format("{0:yyyyMMddHHmmss}", PatchHelper.SystemTime);
			}

			if (!ras.CampingLoadBalance(id, wt.Time, wt.Text, wt.Amount, out bool callRes))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// False from the call means the user or its camping data was not found.
			if (!callRes)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			string json = SerializationHelper.ToJson(wt);
			HttpResponseMessage res = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return res;
		}

		/// <summary>
		/// Create balance trans for camping user.
		/// </summary>
		///
		/// <remarks>POST http://127.0.0.1:10006/api/user/35/createtransaction?accesstoken={token}</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>POST /api/user/35/createtransaction?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// <remarks>Content-Type: application/json; charset=utf-8</remarks>
		/// <remarks>{"Text": "123456789012", "Time" : "000000000000", "Cashier" : "name", "Amount":{"5} }</remarks>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="id">User id</param>
		/// <param name="t">Transaction stemping in, Time set automatically if missing. Format yyyymmddhhmmss</param>
		/// <param name="Amount">Amount to add to balance (of MIT)</param>
		/// 
		/// <returns>Balance transaction JSON body with set Time</returns>
		[HttpPost]
		[Route("api/user/{id}/createtransaction")]
		public HttpResponseMessage CreateTransaction(int id, [FromBody]JObject job)
		{
			if (id == 0 || job == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			WTransaction wt = job.ToObject<WTransaction>();
			if (wt == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			// A missing text becomes empty, and a missing time becomes now in yyyyMMddHHmmss.
			if (wt.Text == null)
			{
				wt.Text = "";
			}

			if (wt.Time == null)
			{
				wt.Time = string.Format("{0:yyyyMMddHHmmss}", PatchHelper.SystemTime);
			}

			if (!ras.CampingCreateTransaction(id, wt.Time, wt.Text, wt.Amount, out bool callRes))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (!callRes)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			string json = SerializationHelper.ToJson(wt);
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};
			return response;
		}

		/// <summary>Debit Periods.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <returns>BaseResult as JSON</returns>
		[HttpGet]
		[Route("api/user/{id}/periods")]
		public HttpResponseMessage DebitPeriods(int id)
		{
			RaServiceEls ras = new RaServiceEls();
			HttpResponseMessage resp = LoginHelper.StartSession(ras, Request);
			if (resp != null)
			{
				return resp;
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			if (!ras.GetELSDebCamping(out int campingApp))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (campingApp == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// The camping setting decides which kind of periods are read: 1 reads camping periods,
			// anything else reads normal periods.
			if (!ras.GetDebitPeriods(id, campingApp == 1 ? true : false, out IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.DEBPeriod> debPeriods))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (debPeriods == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(SerializationHelper.ToJson(debPeriods), System.Text.Encoding.UTF8, "application/json")
			};
			return response;
		}

		/// <summary>Debit Period.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <returns>BaseResult as JSON</returns>
		[HttpGet]
		[Route("api/user/{userId}/period/{periodId}")]
		public HttpResponseMessage PeriodDebit(int userId, int periodId)
		{
			RaServiceEls ras = new RaServiceEls();
			HttpResponseMessage resp = LoginHelper.StartSession(ras, Request);
			if (resp != null)
			{
				return resp;
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			if (!ras.GetRaSettings(out WSettings wsett))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (wsett == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			if (!ras.GetDebitPeriod(periodId, out RaEntityFrameworkContext.Fenvatia.Models.DEBPeriod debPeriod))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (debPeriod == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(SerializationHelper.ToJson(debPeriod), System.Text.Encoding.UTF8, "application/json")
			};
			return response;
		}

		/// <summary>Debit Periods.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <returns>BaseResult as JSON</returns>
		[HttpGet]
		[Route("api/user/{id}/campingdebit")]
		public HttpResponseMessage CampingDebit(int id)
		{
			RaServiceEls ras = new RaServiceEls();
			HttpResponseMessage resp = LoginHelper.StartSession(ras, Request);
			if (resp != null)
			{
				return resp;
			}

			if (!ras.GetCampingDebitPeriods(id, out IEnumerable<RaEntityFrameworkContext.Fenvatia.Models.DEBPeriod> debPeriods))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (debPeriods == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(SerializationHelper.ToJson(debPeriods), System.Text.Encoding.UTF8, "application/json")
			};
			return response;
		}

		/// <summary>Debit Transactions </summary>
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <returns>BaseResult as JSON</returns>
		[HttpGet]
		[Route("api/user/{userId}/period/{periodId}/transactions")]
		public HttpResponseMessage Transactions(int userId, int periodId)
		{
			RaServiceEls ras = new RaServiceEls();
			HttpResponseMessage resp = LoginHelper.StartSession(ras, Request);
			if (resp != null)
			{
				return resp;
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);

			if (!ras.GetDebitTransactions(userId, periodId, out IEnumerable<VElsDebTransaction> transactions))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			// Transactions with zero price are left out of the response.
			string json = SerializationHelper.ToJson(transactions.ToWDebTransactionFilterZeroPrice());
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};
			return response;
		}

		#endregion Camping Debit

		#region Camping Delete, bookings, booking users, child and message relations

		/// <summary>Delete records realted to user.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <returns>Ok with Count set in BaseResult as JSON or error</returns>
		[HttpDelete]
		public HttpResponseMessage Delete(int id)
		{
			if (id == 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			QueryHelper qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), "Cards", null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<VElsUser>(qh, out VElsUser vuser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Check error
			if (vuser == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			// Delete bookings
			ErrorHelper.errorcode error = ras.DeleteUserBookings(vuser.Id);
			if (error != ErrorHelper.errorcode.Ok)
			{
				return ErrorHelper.GetErrorResponse(error);
			}

			// Delete message relations
			error = ras.DeleteMessageRelations(vuser.Id);
			if (error != ErrorHelper.errorcode.Ok)
			{
				return ErrorHelper.GetErrorResponse(error);
			}

			// Delete CampingPeriod
			error = ras.DeleteCampingPeriods(vuser.Id);
			if (error != ErrorHelper.errorcode.Ok)
			{
				return ErrorHelper.GetErrorResponse(error);
			}

			string q = "FkUser:'{0}'";
			qh = QueryHelper.NewQuery<ZBookCardGroup>(string.Format(q, vuser.Id.ToString()), null, null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<ZBookCardGroup>(qh, out ZBookCardGroup eBookCardGroup))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Do ckeck as in normal MoveOut
			if (!ras.GetELSDebCamping(out int campingApp))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (campingApp == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// The camping period is removed before the cards and the user, and only for debit
			// users that have a period id above 0.
			if (campingApp == 1 && vuser.HasDebit != 0)
			{
				if (vuser.PeriodId.HasValue && vuser.PeriodId > 0)
				{
					if (!ras.CampingDelete(vuser.PeriodId.Value, out bool callRes))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (!callRes)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
					}
				}
			}

			// There is a one-second pause between the camping and booking removals and the
			// deletion of cards and user.
			System.Threading.Thread.Sleep(1000);
			User user = vuser.ToUser();

			// Delete associated cards
			if (user.Cards != null && user.Cards.Count > 0)
			{
				if (!ras.DeleteMany<Card>(user.Cards, out int records))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (records == -1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}
			}

			// Delete user
			if (!ras.DeleteOne<User>(user, out int records1))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (records1 == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// The card group is removed only when the user delete reported at least one row. A
			// failed or zero-row user delete leaves the group in place.
			if (records1 > 0 && eBookCardGroup != null && eBookCardGroup.Id > 0)
			{
				if (!ras.DeleteOne<ZBookCardGroup>(new ZBookCardGroup { Id = eBookCardGroup.Id }, out records1))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (records1 == -1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}
			}

			// The response holds only the deleted id, as {"id":15} for user 15.
			string json = "{\"id\":" + user.Id + "}";
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}


		/// <summary>Add simple NON recurring booking to user</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <returns>Ok with Count set in BaseResult as JSON or error</returns>
		[HttpPost]
		[Route("api/user/{id}/addbooking")]
		public HttpResponseMessage AddBooking(int id)
		{
			if (id == 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			HttpResponseMessage resp = LoginHelper.StartSession(ras, Request);
			if (resp != null)
			{
				return resp;
			}

			// The first out value reports session failure, and status reports whether the booking
			// was stored.
			if (!ras.AddExtraBooking(id, out bool status))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (!status)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
			return response;
		}

		#endregion Camping Delete, bookings, booking users, child and message relations

		#region MoveOut, MoveIn

		/// <summary>
		/// MoveOut.
		/// </summary>
		/// <remarks>Request with JSON in body contain User structure.</remarks>
		/// <remarks>POST http://127.0.0.1:10006/api/user/moveout?accesstoken={token}</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>POST /api/user/moveout?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// <remarks>Content-Type: application/json; charset=utf-8</remarks>
		/// <remarks>User string in JSON body: {"MoveOut":{"Id": 1,"EndDate": "20211212"}}</remarks>
		/// <remarks>FirstName, LastName field overrides StartName and then create user name FirstName-LastName.</remarks>
		/// <remarks>Cards is expected to be empty, correct initial stamp is user Id and RaStamp from earlier requests.</remarks>
		/// <remarks>Cards handle card(s) alloced for moved in user. This card is also locked for use until intended user is updated.</remarks>
		/// <remarks>Card property BlockRegInfo 0-16, default xor with 4 will be 4-20 which is intended ELS part.</remarks>
		/// <remarks>UserType define condition for accesses. Intended out card group 6-7, intended in group 16-17.</remarks>
		/// <remarks>Response is outgoing user.</remarks>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="User">Structure as described above</param>
		/// 
		/// <returns>user with Child property is set or error</returns>
		[HttpPost]
		[Route("api/user/moveout")]
		public HttpResponseMessage MoveOut([FromBody]JObject job)
		{
			if (job == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Inkommande JSON fattas", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			JObject jmo = job.GetValue("MoveOut", StringComparison.OrdinalIgnoreCase) as JObject;
			WUser outWUser = jmo?.ToObject<WUser>();

			// jmo is checked before outWUser is used. A missing or non-object "MoveOut" value
			// therefore returns InputInvalid.
			if (jmo == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Kan ej deserialisera utflyttande användare", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!PatchHelper.IsDateValid(outWUser.EndDate))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "EndDate är felaktigt", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			int id = outWUser.Id;
			QueryHelper qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), null, null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "Sökfråga för användare felaktig", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!ras.ReadOne<User>(qh, out User eUser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (eUser == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, string.Format("Användare med ID:{0} gick inte att hämta", id.ToString()), System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Only an active user (status 0) can be moved out. A user that is already pending or
			// moved out is rejected.
			if (eUser.Status != (int)ElsUserStatus.Active)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, string.Format("Utflyttande användare har ej status aktiv (0), nuvarande status: {0}", eUser.Status.ToString()), System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Utflyttningsdatum kan nu anges i förväg. Sätts slutdatum till passerat datum flyttas användaren direkt.
			eUser.EndDate = PatchHelper.GetDateTime(outWUser.EndDate);
			// An end date before today moves the user out immediately, with bookings and message
			// relations removed. Today or a later date only marks the user MovedOutSoon. For
			// example, with today at 20211212, an end date of 20211211 moves the user out now,
			// while 20211212 leaves the user pending.
			if (PatchHelper.GetSystemDate().CompareTo(outWUser.EndDate) > 0)
			{
				eUser.Status = (int)ElsUserStatus.MovedOut;
				
				// Delete bookings
				ErrorHelper.errorcode error = ras.DeleteUserBookings(eUser.Id);
				if (error != ErrorHelper.errorcode.Ok)
				{
					return ErrorHelper.GetErrorResponse(error);
				}

				// Delete message relations
				error = ras.DeleteMessageRelations(eUser.Id);
				if (error != ErrorHelper.errorcode.Ok)
				{
					return ErrorHelper.GetErrorResponse(error);
				}
			}
			else
			{
				eUser.Status = (int)ElsUserStatus.MovedOutSoon;
			}

			if (!ras.UpdateOne<User>(eUser, out int records))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (records < 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "Fel vid uppdatering av användares status", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), query["include"], null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "Sökfråga för användare felaktig", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!ras.ReadOne<VElsUser>(qh, out VElsUser eVUser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (eVUser == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, string.Format("Användare med ID:{0} gick inte att hämta", id.ToString()), System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!ras.GetELSDebCamping(out int campingApp))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (campingApp == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "CampingActive inställning kunde inte hämtas", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Camping checkout only runs for an immediate move-out of a user with debit. The time
			// is set to the last second of the end date, for example 20211212 becomes
			// 20211212235959.
			if (campingApp == 1 && eUser.Status == (int)ElsUserStatus.MovedOut && eVUser.HasDebit != 0)
			{
				// A missing period id is passed on as 0.
				int pId = eVUser.PeriodId.HasValue ? eVUser.PeriodId.Value : 0;

				if (!ras.CampingCheckOut(pId, outWUser.EndDate + "235959", out bool callRes))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (!callRes)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "Utcheckning av användare misslyckades", System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}

			string json = SerializationHelper.ToJson(eVUser.ToWUser());
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>
		/// MoveIn.
		/// </summary>
		/// <remarks>Request with JSON in body contain User structure.</remarks>
		/// <remarks>POST http://127.0.0.1:10006/api/user/movein?accesstoken={token}</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>POST /api/user/movein?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// <remarks>Content-Type: application/json; charset=utf-8</remarks>
		/// <remarks>User string in JSON body: {"MoveIn":{"Id": 1,"StartDate": "20211212"}}</remarks>
		/// <remarks>FirstName, LastName field if not set LastName will be extended with autoincrement.</remarks>
		/// <remarks>Cards is expected to be empty, correct initial stamp is user Id and RaStamp from earlier requests.</remarks>
		/// <remarks>Cards handle card(s) alloced for moved in user. This card is also locked for use until intended user is updated.</remarks>
		/// <remarks>Card property BlockRegInfo 0-16, default xor with 4 will be 4-20 which is intended ELS part.</remarks>
		/// <remarks>UserType define condition for accesses. Intended out card group 6-7, intended in group 16-17.</remarks>
		/// <remarks>Response is outgoing user since this is a moveout as well.</remarks>
		/// <returns>user with Child property is set or error</returns>
		[HttpPost]
		[Route("api/user/movein")]
		public HttpResponseMessage MoveIn([FromBody]JObject job)
		{
			if (job == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Inkommande JSON fattas", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// The same "MoveIn" object drives three things: the patch of the new user, the
			// validation, and the card list read further down.
			JObject jmi = job.GetValue("MoveIn", StringComparison.OrdinalIgnoreCase) as JObject;
			WUser inWUser = jmi?.ToObject<WUser>();

			if (jmi == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Kan ej deserialisera inflyttande användare", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!PatchHelper.IsDateValid(inWUser.StartDate))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "Ej giltigt StartDate", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Get the user to move out from
			int id = inWUser.Id;
			string tmpfilter = "Id:'{0}'";
			QueryHelper qh = QueryHelper.NewQuery<IWUser>(string.Format(tmpfilter, id.ToString()), "Child", null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "Sökfråga för användare ogiltig:" + qh.filter, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!ras.ReadOne<VElsUser>(qh, out VElsUser euVout))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (euVout == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, string.Format("Användare med ID: {0} hittas ej.", id.ToString()));
			}

			User eUser = euVout.ToUser();

			// Get the eventual incoming user, the Child property is for that purpose
			if (euVout.Child != null && euVout.Child.Id > 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectExists, null, string.Format("Inflyttad med ID: {0} finns redan.", euVout.Child.Id.ToString()));
			}

			// Check incoming props since props that are not sent are maintained from the moving out card
			int moveInStatus = (int)ElsUserStatus.MovedInSoon;
			int moveOutStatus = eUser.Status;
			// Only MovedOut and MovedOutSoon users can be moved into. Any other status falls
			// through to the final else and is rejected. moveOutStatus only changes for a same-day
			// move into a MovedOut user.
			if (eUser.Status == (int)ElsUserStatus.MovedOut)
			{
				// Dates are compared as strings, which assumes the same fixed-length
				// yyyyMMdd-style form on both sides. 0 means the start is today, so the move takes
				// effect at once. 1 means today is later than the requested start and the request
				// is rejected. -1, a future start, keeps the MovedInSoon default.
				int dtc = PatchHelper.GetSystemDate().CompareTo(inWUser.StartDate);
				if (dtc == 0)
				{
					// JIT move
					moveInStatus = (int)ElsUserStatus.Active;
					moveOutStatus = (int)ElsUserStatus.MovedIn;
				}
				else if (dtc == 1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Flytta direkt, StartDate är ej dagens eller tidigare datum", System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			else if (eUser.Status == (int)ElsUserStatus.MovedOutSoon)
			{
				string endDate = PatchHelper.GetDate(eUser.EndDate);
				if (string.IsNullOrEmpty(endDate))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "EndDate fattas", System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

				// The incoming start must be strictly after the outgoing end date. For example, an
				// end of 20211212 with a start of 20211212 is rejected, and a start of 20211213 is
				// accepted.
				if (endDate.CompareTo(inWUser.StartDate) != -1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Utflyttande, StartDate är ej ett framtida datum", System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			else
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Utflyttande användarstatus är felaktig", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Get the kort grupp
			tmpfilter = "FkUser:'{0}'";
			qh = QueryHelper.NewQuery<ZBookCardGroup>(string.Format(tmpfilter, eUser.Id.ToString()), null, null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "Sökfråga för kortgrupp ogiltig:" + qh.filter, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (!ras.ReadOne<ZBookCardGroup>(qh, out ZBookCardGroup eBookCardGroup))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Personal fields are cleared before the patch. Anything the request does not send
			// stays empty on the new user instead of being inherited from the outgoing one.
			// RefGuid is always regenerated.
			eUser.FirstName = "";

			eUser.Address = null;
			eUser.City = null;
			eUser.PostalCode = null;
			eUser.Phone1 = null;
			eUser.Phone2 = null;
			eUser.Phone3 = null;
			eUser.PhoneConnectionNumber = null;
			eUser.PathPhotoFile = null;
			eUser.Email = "";
			eUser.EmploymentNumber = null;
			eUser.EmploymentText = null;
			eUser.Extra = null;

			eUser.WebPassword = null;
			eUser.RefGuid = Guid.NewGuid();
			eUser.RefId = null;

			// Do the move, check for errors
			// Old to eventual new
			// MoveInStatus
			// MoveOutStatus
			WUser user = eUser.ToWUser();

			// Patch
			// This get the new stuff that came in
			// FirstName, LastName, and EndName is related to new user
			// StartDate is related to new user
			// EndDate is related to new user
			if (!PatchHelper.PatchObject<WUser>(jmi, ref user))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Inkommande användar JSON felaktig", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Id and RaStamp are cleared after the patch. Values sent in the MoveIn JSON therefore
			// cannot make the new record point at, or stamp-match, the outgoing user.
			eUser.Id = 0;
			eUser.RaStamp = "";

			// Validate new stuff
			List<reject> rejects = ValidationHelperEls.ValidateUser(user);
			if (rejects != null)
			{
				return ValidationHelper.GetValidateError(rejects);
			}

			// EndDate is to be null especially before copy to push it down from the outgoing part of the move
			WebConverter.CopyToUser(ref eUser, user);

			if (!ras.CheckUserApartmentLastName(eUser, out User existingUser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (existingUser.Id > 0)
			{
				return ValidationHelper.GetValidateError(new reject { name = "LastName", code = (int)ModelErrorCode.NotUnique });
			}

			// New user
			eUser.EndDate = null;
			eUser.StartDate = PatchHelper.GetDateTime(inWUser.StartDate);
			eUser.Status = moveInStatus;
			eUser.FkParent = inWUser.Id;

			List<Card> cards = new List<Card>();
			JToken cardsToken = jmi.GetValue("Cards", StringComparison.OrdinalIgnoreCase);
			if (cardsToken != null)
			{
				foreach (JToken jCard in cardsToken.Children())
				{
					WCard wcard = jCard.ToObject<WCard>();
					tmpfilter = "Id:'{0}'";
					QueryHelper qhCard = QueryHelper.NewQuery<Card>(string.Format(tmpfilter, wcard.Id.ToString()), null, null, null, null);
					if (!qhCard.valid)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError, null, "Sökfråga för kortlista ogiltig:" + qhCard.filter, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}

					if (!ras.ReadOne<Card>(qhCard, out Card card))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (card != null)
					{
						// Only cards whose FkUserNumber equals eUser.Id are taken over. eUser.Id
						// was set to 0 above, so only cards with FkUserNumber 0 qualify. Any other
						// card listed in the request is skipped without an error.
						if (eUser.Id == card.FkUserNumber)
						{
							card.RaStamp = "";
							card.PinCode = "";
							card.CardIdentity = "";
							Array.Clear(card.CardIdentityRaw, 0, card.CardIdentityRaw.Length);
							card.PhoneTele = "";
							card.PhoneTeleAll = "";
							card.PhoneShort = "";
							card.User = null;
							card.BookCardGroup = null;
							card.AccessGroups = null;
							// BlockRegInfo is saved before the patch and written back after
							// CopyToCard. A value sent in the JSON cannot change it on the new
							// card. A card with no BlockRegInfo ends up with 1.
							int blockRegInfo = card.BlockRegInfo.HasValue ? card.BlockRegInfo.Value : 1;
							WCard wc = WebConverter.ToWCard(card);
							if (!PatchHelper.PatchObject<WCard>(jCard as JObject, ref wc))
							{
								return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Inkommande card JSON felaktig", System.Reflection.MethodBase.GetCurrentMethod().Name);
							}

							card.RaStamp = "";
							rejects = ValidationHelperEls.ValidateCard(wc);
							if (rejects != null)
							{
								return ValidationHelper.GetValidateError(rejects);
							}

							WebConverter.CopyToCard(ref card, wc);
							card.BlockRegInfo = blockRegInfo;
							ErrorHelper.errorcode dupError = ras.CheckCardPhoneShortDuplicate(card, out bool dupl);
							if (dupError != ErrorHelper.errorcode.Ok)
							{
								return ErrorHelper.GetErrorResponse(dupError);
							}

							if (dupl)
							{
								return ValidationHelper.GetValidateError(new reject { name = "PhoneShort", code = (int)ModelErrorCode.NotUnique });
							}

							dupError = ras.CheckCardIdentityDuplicate(card, out dupl);
							if (dupError != ErrorHelper.errorcode.Ok)
							{
								return ErrorHelper.GetErrorResponse(dupError);
							}

							if (dupl)
							{
								return ValidationHelper.GetValidateError(new reject { name = "CardIdentity", code = (int)ModelErrorCode.NotUnique });
							}

							card.Id = 0;
							card.RaStamp = "";
							card.FkUserNumber = 0;
							card.BookCardGroup = null;
							// This marks the card as one that belonged to a group. The real group
							// id does not exist yet, because the new card group is created further
							// down. The loop after that creation rewrites exactly this value to
							// the new group id.
							if (card.FkBookCardGroup > 0)
							{
								card.FkBookCardGroup = 123456;
							}

							cards.Add(card);
						}
					}
				}
			}

			// New bookcardgroup
			int newBookCardGroupId = 0;
			// The new group copies the outgoing group's settings but starts with a zero balance
			// and no owner. The old group and its balance stay with the outgoing user.
			if (eBookCardGroup != null)
			{
				// Create new alloc card group entry for the new user
				eBookCardGroup.Id = 0;
				eBookCardGroup.RaStamp = "";
				eBookCardGroup.Balance = 0.0d;
				eBookCardGroup.User = null;
				eBookCardGroup.FkUser = null;
				if (!ras.CreateOne<ZBookCardGroup>(eBookCardGroup, out newBookCardGroupId, true))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (newBookCardGroupId < 1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "Misslyckades skapa ny kortgrupp", System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}

			if (newBookCardGroupId > 0)
			{
				foreach (Card card in cards)
				{
					// Cards that belonged to a card group were given 123456 while being collected;
					// only those cards are moved to the new group here. Cards without a group keep
					// their zero or null key. If no new group was created, the 123456 value stays
					// on the card.
					if (card.FkBookCardGroup == 123456)
					{
						card.FkBookCardGroup = newBookCardGroupId;
					}
				}
			}

			// The card list is assigned even when it is empty. CreateOne then stores the user and
			// any collected cards together.
			eUser.Cards = cards; // Card list must be added in any case, users may use cards when reassigning or cards may be cleaned from
			eUser.Id = 0;
			eUser.RaStamp = "";
			if (!ras.CreateOne<User>(eUser, out int newUserId, true))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (newUserId < 1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "Misslyckades skapa användare", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Connect the new card group to the new user
			if (newBookCardGroupId > 0)
			{
				tmpfilter = "Id:'{0}'";
				qh = QueryHelper.NewQuery<ZBookCardGroup>(string.Format(tmpfilter, newBookCardGroupId.ToString()), null, null, null, null);
				if (!qh.valid)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "Sökfråga för kortgrupp ogiltig:" + qh.filter, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

				if (!ras.ReadOne<ZBookCardGroup>(qh, out eBookCardGroup))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (eBookCardGroup == null)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, string.Format("Kortgrupp med ID:{0} gick inte att hämta", newBookCardGroupId.ToString()), System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

				eBookCardGroup.FkUser = newUserId;
				if (!ras.UpdateOne<ZBookCardGroup>(eBookCardGroup, out int records))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (records < 1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, string.Format("Kortgrupp med ID:{0} gick inte att uppdatera", newBookCardGroupId.ToString()), System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}

			// Update old user, change status-endname, cards keep there password
			if (moveOutStatus == (int)ElsUserStatus.MovedIn)
			{
				tmpfilter = "Id:'{0}'";
				qh = QueryHelper.NewQuery<IWUser>(string.Format(tmpfilter, inWUser.Id.ToString()), null, null, null, null);
				if (!qh.valid)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "Sökfråga för användare ogiltig:" + qh.filter, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

				if (!ras.ReadOne<User>(qh, out User outUser))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (outUser == null)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, string.Format("Användare med ID:{0} gick inte att hämta", inWUser.Id.ToString()), System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

				if (outUser.Status != moveOutStatus)
				{
					outUser.Status = moveOutStatus;
					if (!ras.UpdateOne<User>(outUser, out int records))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (records < 0)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, string.Format("Användare med ID:{0} gick inte att uppdatera", inWUser.Id.ToString()), System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
			}

			if (!ras.GetELSDebCamping(out int campingApp))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (campingApp == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "Gick inte att hämta camping inställning", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (campingApp == 1)
			{
				if (eUser.FkDEBPriceList.HasValue && eUser.FkDEBPriceList != 0)
				{
					if (!ras.CampingCheckIn(newUserId, inWUser.StartDate + "000000", out bool callRes))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (!callRes)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError, null, "Gick inte att göra incheckning", System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
			}

			// Regardless of future or not return outgoing user if future, otherwise incoming, the users are now
			int returnId = inWUser.Id;
			if (moveInStatus == (int)ElsUserStatus.Active)
			{
				returnId = newUserId;
			}

			tmpfilter = "Id:'{0}'";
			qh = QueryHelper.NewQuery<IWUser>(string.Format(tmpfilter, returnId.ToString()), query["include"], null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid, null, "Sökfråga för användare ogiltig:" + qh.filter, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			euVout = null;
			if (!ras.ReadOne<VElsUser>(qh, out euVout))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (euVout == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists, null, string.Format("Användare med ID: {0} hittas ej", inWUser.Id.ToString()), System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			string json = SerializationHelper.ToJson(euVout.ToWUser());
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>
		/// Move.
		/// </summary>
		/// <remarks>Request with JSON in body contain User structure containing both moveout and movein parts.</remarks>
		/// <remarks>POST http://127.0.0.1:10006/api/user/move?accesstoken={token}</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>POST /api/user/move?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// <remarks>Content-Type: application/json; charset=utf-8</remarks>
		/// <remarks>User string in JSON body: {"MoveIn":{"Id": 1,"StartDate": "20211212"},"MoveOut":{"Id": 1,"EndDate": "20211212"}}</remarks>
		/// <remarks>FirstName, LastName field if not set LastName will be extended with autoincrement.</remarks>
		/// <remarks>Cards is expected to be empty, correct initial stamp is user Id and RaStamp from earlier requests.</remarks>
		/// <remarks>Cards handle card(s) alloced for moved in user. This card is also locked for use until intended user is updated.</remarks>
		/// <remarks>Card property BlockRegInfo 0-16, default xor with 4 will be 4-20 which is intended ELS part.</remarks>
		/// <remarks>UserType define condition for accesses. Intended out card group 6-7, intended in group 16-17.</remarks>
		/// <remarks>Response is outgoing user since this is a moveout as well.</remarks>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="User">Structure described above</param>
		/// 
		/// <returns>user with Child property is set or error, user is moved out</returns>
		[HttpPost]
		[Route("api/user/move")]
		public HttpResponseMessage Move([FromBody]JObject job)
		{
			if (job == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid, null, "Inkommande JSON fattas", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Move needs both parts. MoveOut runs first and must return OK, because MoveIn only
			// accepts an outgoing user whose status is MovedOut or MovedOutSoon.
			JToken jmi = job.GetValue("MoveIn", StringComparison.OrdinalIgnoreCase);
			JToken jmo = job.GetValue("MoveOut", StringComparison.OrdinalIgnoreCase);

			if (jmi == null || jmo == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			// Do Movein and Moveout
			HttpResponseMessage response = MoveOut(job);
			HttpStatusCode status = response.StatusCode;
			if (status != HttpStatusCode.OK)
			{
				return response;
			}

			response = MoveIn(job);
			status = response.StatusCode;

			return response;
		}

		/// <summary>
		/// Undo move in.
		/// </summary>
		/// <remarks>Request with JSON in body is optinal and empty.</remarks>
		/// <remarks>POST http://127.0.0.1:10006/api/user/{id}/undomovein?accesstoken={token}&include=Child</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>POST /api/user/{id}/undomovein?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="id">User to undo</param>
		/// <param name="include">query tell Child to be added, the VisUser is the _id= 23 in relevant part of the response. _id=13 is the root, base type</param>
		/// 
		/// <returns>user with Child property is set or error, user is moved out</returns>
		[HttpPost]
		[Route("api/user/{id}/undomovein")]
		public HttpResponseMessage UndoMoveIn(int id)
		{
			if (id == 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Get only ids and stamp to be able to delete user
			QueryHelper queryHelper = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), "Cards", null, null, null);
			if (!queryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<VElsUser>(queryHelper, out VElsUser vuser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Check error
			if (vuser == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			// Only a pending incoming user (MovedInSoon) can be undone. An already active incoming
			// user is reported as ObjectNotExists.
			if (vuser.Status != (int)ElsUserStatus.MovedInSoon)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			string q = "FkUser:'{0}'";
			queryHelper = QueryHelper.NewQuery<ZBookCardGroup>(string.Format(q, vuser.Id.ToString()), null, null, null, null);
			if (!queryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<ZBookCardGroup>(queryHelper, out ZBookCardGroup eBookCardGroup))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Do ckeck as in normal MoveOut
			if (!ras.GetELSDebCamping(out int campingApp))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (campingApp == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// Delete CampingPeriod
			if (campingApp == 1 && vuser.HasDebit != 0)
			{
				if (vuser.PeriodId.HasValue && vuser.PeriodId > 0)
				{
					if (!ras.CampingDelete(vuser.PeriodId.Value, out bool callRes))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (!callRes)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
					}
				}
			}

			User user = vuser.ToUser();

			// Delete associated cards, delete user and bookcardgroup
			if (user.Cards != null && user.Cards.Count > 0)
			{
				if (!ras.DeleteMany<Card>(user.Cards, out int records))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (records == -1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}
			}

			// Delete user
			if (!ras.DeleteOne<User>(user, out int records1))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (records1 == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// The incoming user's card group is deleted only after the user row was removed.
			if (records1 > 0 && eBookCardGroup != null && eBookCardGroup.Id > 0)
			{
				if (!ras.DeleteOne<ZBookCardGroup>(new ZBookCardGroup { Id = eBookCardGroup.Id }, out records1))
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
				}

				if (records1 == -1)
				{
					return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
				}
			}

			// Return the moveout user
			q = "Id:'{0}'";
			// The response is the outgoing parent. With include=Child, its child is now gone.
			queryHelper = QueryHelper.NewQuery<IWUser>(string.Format(q, vuser.FkParent.ToString()), query["include"], null, null, null);
			if (!queryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<VElsUser>(queryHelper, out VElsUser fvuser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (fvuser == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			string json = SerializationHelper.ToJson(fvuser.ToWUser());
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		/// <summary>
		/// Undo move out.
		/// </summary>
		/// <remarks>Request with JSON in body is optinal and empty.</remarks>
		/// <remarks>POST http://127.0.0.1:10006/api/user/{id}/undomoveout?accesstoken={token}</remarks>
		/// <remarks>Request header:</remarks>
		/// <remarks>POST /api/user/{id}/undomoveout?accesstoken={token} HTTP/1.1</remarks>
		/// <remarks>Host: 127.0.0.1:10006</remarks>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="id">User to undo</param>
		/// 
		/// <returns>user with Child property is set or error</returns>
		[HttpPost]
		[Route("api/user/{id}/undomoveout")]
		public HttpResponseMessage UndoMoveOut(int id)
		{
			if (id == 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			QueryHelper queryHelper = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), "Child", null, null, null);
			if (!queryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<VElsUser>(queryHelper, out VElsUser vuser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			QueryHelper userQueryHelper = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), null, null, null, null);
			if (!userQueryHelper.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<User>(userQueryHelper, out User user))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Check error
			if (vuser == null || user == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			// Only a pending move-out (MovedOutSoon) can be undone. An immediate move-out already
			// deleted bookings and message relations.
			if (vuser.Status != (int)ElsUserStatus.MovedOutSoon)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			// Camping
			if (!ras.GetELSDebCamping(out int campingApp))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}
			if (campingApp == -1)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}
			if (campingApp == 1 && vuser.HasDebit != 0)
			{
				if (vuser.PeriodId.HasValue && vuser.PeriodId > 0)
				{
					QueryHelper periodQueryHelper = QueryHelper.NewQuery<RaEntityFrameworkContext.Fenvatia.Models.DEBPeriod>(string.Format("Id:'{0}'", vuser.PeriodId.ToString()), null, null, null, null);
					if (!periodQueryHelper.valid)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
					}

					if (!ras.ReadOne<RaEntityFrameworkContext.Fenvatia.Models.DEBPeriod>(periodQueryHelper, out RaEntityFrameworkContext.Fenvatia.Models.DEBPeriod debPeriod))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					// The camping period is reopened by clearing its end and setting State to 1.
					// Exactly one row must be updated.
					debPeriod.EndDate = null;
					debPeriod.EndTime = null;
					debPeriod.State = (int)PeriodState.Started;

					if (!ras.UpdateOne<RaEntityFrameworkContext.Fenvatia.Models.DEBPeriod>(debPeriod, out int records))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (records != 1)
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
					}
				}
			}

			// Update user
			user.Status = (int)ElsUserStatus.Active;
			user.EndDate = null;
			if (!ras.UpdateOne<User>(user, out int records1))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (records1 < 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
			}

			// Return the user
			if (!ras.ReadOne<VElsUser>(queryHelper, out vuser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			// Check error
			if (vuser == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			string json = SerializationHelper.ToJson(vuser.ToWUser());
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		#endregion MoveOut, MoveIn

		#region Posts

		/// <summary>Validate user/moveout/movein on prenumber in JSON body.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <returns>Validate result as JSON</returns>
		[HttpPost]
		[Route("api/user/validate")]
		public HttpResponseMessage ValidateUser([FromBody]JObject job)
		{
			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			WUser user = job?.ToObject<WUser>();

			if (user == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			// Both validation and name uniqueness are reported in one result. The response is
			// always 200, with IsValid false and the rejects listed, instead of an error code.
			WValidateResult vr = new WValidateResult();
			vr.IsValid = true;
			List<reject> rejects = ValidationHelperEls.ValidateUser(user);
			if (rejects != null)
			{
				vr.IsValid = false;
				vr.RejectList = rejects;
			}

			if (!ras.CheckUserApartmentLastName(user.ToUser(), out User checkUser))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (checkUser.Id > 0)
			{
				if (vr.RejectList == null)
				{
					vr.RejectList = new List<reject>();
				}

				vr.IsValid = false;
				vr.RejectList.Add(new reject { name = "LastName", code = (int)ModelErrorCode.NotUnique });
			}

			// Reject property names are lower-cased for the client.
			vr.RejectList = ValidationHelper.PropertiesToLower(vr.RejectList);

			string json = SerializationHelper.ToJson(vr);
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;
		}

		#endregion Posts

		#region Autogenerated lastname

		// Autogenereate lastname
		//
		/// <summary>Generate next unique free lastname for 'id'.</summary>
		/// 
		/// <param name="accesstoken">A token that identify current logged in user as well as system. See Session.Login for get a token</param>
		/// <param name="id">User id, which info will be used to generate username</param>
		/// <returns>Generates next username based upon existing, connected to apartment.</returns>
		[HttpGet]
		[Route("api/user/{id}/lastname")]
		public HttpResponseMessage GetNextLastName(int id)
		{
			if (id == 0)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
			}

			NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
			string accessToken = query["accesstoken"];

			Token token = LoginHelper.GetToken(Request, accessToken);

			if (token == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			RaServiceEls ras = new RaServiceEls();
			if (!ras.AttachSession(token.id, token.guid))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			QueryHelper qh = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", id.ToString()), null, null, null, null);
			if (!qh.valid)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
			}

			if (!ras.ReadOne<VElsUser>(qh, out VElsUser user))
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
			}

			if (user == null)
			{
				return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
			}

			User eUser = user.ToUser();

			// Names are only generated when the "autostep" setting exists and does not end in
			// "=0". "=1" steps numerically and any other ending steps by character. Without the
			// setting, the current name is returned unchanged.
			if (ConfigHelper.GetSettings(token.id, token.system, out string elsSett) && !string.IsNullOrEmpty(elsSett) && elsSett.Contains("autostep") && !elsSett.EndsWith("=0"))
			{
				int autoStepType = elsSett.EndsWith("=1") ? 1 : 2; // 1 = number, 2 = char

				// Up to 20 candidates are tried. The last one is returned even if it is still
				// taken.
				for (int i = 20; i > 0; i--)
				{
					eUser.LastName = PatchHelper.IncrementName(eUser.LastName, autoStepType);

					if (!ras.CheckUniqueLastName(eUser, out User newLastNameUser))
					{
						return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
					}

					if (newLastNameUser.Id == 0)
					{
						break;
					}
				}
			}

			string json = SerializationHelper.ToJson(eUser.ToWUser());
			HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
			};

			return response;

		}

		#endregion
	}
}
