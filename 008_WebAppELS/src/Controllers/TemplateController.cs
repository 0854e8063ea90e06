/*
 * Web API endpoints that list card templates, read one, and turn a user registration template into
 * a user, an access group and cards. Every action starts the same way: it reads accesstoken from
 * the query string, resolves it with LoginHelper.GetToken, and attaches a new RaServiceEls to the
 * session by token id and guid before any data call; if either step fails the response is
 * AccessTokenInvalid. GetUser builds an unsaved user from the template tree. User fields come from
 * the parent template, and cards come from child ctField templates whose Field7 points at the user
 * template or at its first matching ctFields access-group template. SetUser rebuilds the same
 * tree, overlays the request body and checks for duplicates, then inserts the user, the access
 * group and the cards in that order, because each later row needs the id of an earlier one.
 * CreateCard adds one card to an existing user, and successful results go out as UTF-8
 * application/json with status 200.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;

using Newtonsoft.Json.Linq;

using WebAppELS.Models;

using RaEntityFrameworkContext;
using SelvaVan;

using DbModels = RaEntityFrameworkContext.Fenvatia.Models;


namespace WebAppELS.Controllers
{
    /// <summary>
    /// The class has no fields, and each action creates its own RaServiceEls, so no state is
    /// carried from one request to the next through this controller.
    /// </summary>
    public class TemplateController : ApiController
    {
        /// <summary>
        /// Returns every template the session can see, placed in the Templates property of a
        /// WTemplateRoot so that the response body is that serialized root object.
        /// </summary>
        public HttpResponseMessage Get()
        {
            // A missing accesstoken parameter gives null here, and that null is passed to GetToken
            // together with the whole request.
            string _accessToken = HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
            //
            Token _token = LoginHelper.GetToken(Request, _accessToken);
            // A null token means the login lookup failed, and no service object is created in that
            // case.
            if (_token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            RaServiceEls _raService = new RaServiceEls();
            // The data calls below run only after a successful attach; a false result ends the
            // request here with AccessTokenInvalid.
            if (!_raService.AttachSession(_token.id, _token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            ICollection<WTemplate> _templates = null;
            WTemplateRoot _templateRoot = new WTemplateRoot();
            // A false return from the service is mapped to AccessTokenInvalid, while a true return
            // with no collection counts as a database error, so the two outcomes give different
            // codes.
            if (!_raService.GetAllTemplates(ref _templates))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            // This is reached only after a successful call; an empty but non-null collection still
            // produces a 200 response with no templates in it.
            if (_templates == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            _templateRoot.Templates = _templates;
            //
            string _responseString = SerializationHelper.ToJson(_templateRoot);
            //
            return new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent(_responseString, System.Text.Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// Reads one template by id. The include query parameter is forwarded unchanged to
        /// QueryHelper together with the id filter.
        /// </summary>
        public HttpResponseMessage Get(int id)
        {
            NameValueCollection _queryString = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            //
            string _accessToken = _queryString["accesstoken"];
            //
            Token _token = LoginHelper.GetToken(Request, _accessToken);
            if (_token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            RaServiceEls _raService = new RaServiceEls();
            if (!_raService.AttachSession(_token.id, _token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            QueryHelper _queryHelper = QueryHelper.NewQuery<IWTemplate>(string.Format("Id:'{0}'", id.ToString()), _queryString["include"]);
            if (!_queryHelper.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }
            //
            DbModels.Template _template;
            // The query runs as a DbModels.Template read. A false call maps to AccessTokenInvalid,
            // and a true call with a null result maps to ObjectNotExists.
            if (!_raService.ReadOne<DbModels.Template>(_queryHelper, out _template))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (_template == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }
            //
            string _responseString = SerializationHelper.ToJson(WebConverter.ToWTemplate(_template));
            //
            return new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent(_responseString, System.Text.Encoding.UTF8, "application/json")
            };
        }

        //get user from register card template
 
        [HttpGet]
        [Route("api/template/{tid}/user")]

        public HttpResponseMessage GetUser(int tid)
        {
            // tid is the id of the user registration template. Zero is rejected before any token
            // or database work, and other values go on to the template lookup.
            if (tid == 0)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }
            //
            NameValueCollection _queryString = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            //
            string _accessToken = _queryString["accesstoken"];
            // include is read once and reused by the three optional lookups at the end; when the
            // parameter is absent it stays null, and all three are skipped.
            string _include     = _queryString["include"];
            //
            Token _token = LoginHelper.GetToken(Request, _accessToken);
            if (_token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            RaServiceEls _raService = new RaServiceEls();
            if (!_raService.AttachSession(_token.id, _token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            WTemplate _userTemplate;
            // The children in _userTemplate.Templates are filtered by the loops below on Type and
            // Field7. A false call maps to AccessTokenInvalid and a null tree to ObjectNotExists.
            if (!_raService.GetUserTemplates(tid, out _userTemplate))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (_userTemplate == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }
            //
            DbModels.User _user = new DbModels.User
            {
                Id              = tid,
                FkDEBPriceList  =   0,
                FkFloor         =   0,
                FkDepartment    =   0,
                FkUserGroup     =   0,
                LastName        =  "",
                FirstName       =  "",
            };
            // Type is 0 only when the template itself is a ctUser template, and any other template
            // type gives 1. The dates are cleared so that a date on the result can only come from
            // the Field6 patch below.
            _user.Type = (_userTemplate.Type == (int)CardTemplateType.ctUser) ? 0 : 1;   //RegUser or VisitorReg
            _user.StartDate = null;
            _user.EndDate = null;
            // Field2 holds the department id. When GetInt yields a number, -1 is folded to 0 and
            // other values are kept, so -1 gives FkDepartment 0 and 7 gives 7; when it yields
            // nothing, the initializer's 0 stays. The id variable declared here is reused for
            // Field3.
            if (PatchHelper.GetInt(_userTemplate.Field2, out int id))
            {
                if (id == -1)
                {
                    id = 0;
                }
                _user.FkDepartment = id;
            }
            // Field3 is read the same way into FkUserGroup, with -1 again turned into 0.
            if (PatchHelper.GetInt(_userTemplate.Field3, out id))
            {
                if (id == -1)
                {
                    id = 0;
                }
                _user.FkUserGroup = id;
            }
            // Field4 and Field5 set the last and first name only when they are non-empty;
            // otherwise the empty strings from the initializer remain.
            if (!string.IsNullOrEmpty(_userTemplate.Field4))
            {
                _user.LastName = _userTemplate.Field4;
            }
            if (!string.IsNullOrEmpty(_userTemplate.Field5))
            {
                _user.FirstName = _userTemplate.Field5;
            }
            // Field6 carries further user options, and each occurrence of PriceList is rewritten
            // to FkDEBPriceList first so that the key sets the User property of that name. This
            // patch runs last, so it can overwrite values taken from Field2 to Field5, and a
            // failed patch returns OtherError.
            if (!PatchHelper.PatchObject<DbModels.User>(_userTemplate.Field6.Replace("PriceList", "FkDEBPriceList"), ref _user))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
            }
            // Trimming happens after the Field6 patch, so a last name from either Field4 or Field6
            // loses its leading and trailing whitespace; the first name is left as it is.
            _user.LastName = _user.LastName.Trim();
            //
            List<WCard> _wcards = new List<WCard>();
            // First pass: ctField card templates whose Field7 equals tid hang directly off the
            // user template. Each one becomes a Card by patching Field2 and then Field5, so keys
            // in Field5 are applied after those in Field2; the name and id come from the template
            // itself.
            if (_userTemplate.Templates != null)
            {
                foreach (WTemplate _template in _userTemplate.Templates)
                {
                    if (_template.Type == (int)CardTemplateType.ctField)	//TEMPLATE_TYPE_ELSCARD
                    {
                        if (_template.Field7 == tid)
                        {
                            DbModels.Card _card = new DbModels.Card();
                            if (!PatchHelper.PatchObject(_template.Field2, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            if (!PatchHelper.PatchObject(_template.Field5, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            _card.Name = _template.Name;
                            _card.Id = _template.Id;
                            // CorrectCard receives the card by ref and may change it before
                            // conversion. Every card built in this controller goes through this
                            // call before it is used.
                            ValidationHelperEls.CorrectCard(ref _card);
                            WCard _wcard = WebConverter.ToWCard(_card);
                            // Cards attached directly to the user template never count as booking
                            // cards, so HasBooking is set to false whatever ToWCard produced.
                            _wcard.HasBooking = false;
                            _wcards.Add(_wcard);
                        }
                    }
                }
            }
            //
            WUser _wuser = WebConverter.ToWUser(_user);
            //
            int _selectedAccessGroupTemplateId = 0;
            // Second pass looks for the access-group template of type ctFields. Its Field4 decides
            // the booking right, and its Id later links the cards that hang under it.
            WTemplate _selectedAccessGroupTemplate = null;
            if (_userTemplate.Templates != null)
            {
                foreach (WTemplate _template in _userTemplate.Templates)
                {
                    if (_template.Type == (int)CardTemplateType.ctFields)    //TEMPLATE_TYPE_ELS_ACCESSGROUP
                    {
                        if (_template.Field7 == tid)    // Здесь обязательно проверить, относится ли шаблон группы доста к данному пользователю из запроса
                                                        // так как метод Get вытаскивает и шаблоны карт и групп доступа без разбора
                                                        // А так как шаблоны групп карт могут быть только у одного шаблона пользователя,
                                                        // то дальше код будет подшивать шаблоны карт с одинаковы Field7 к шаблону с таким же id группы карты
                                                        // В результате могут получить, что карты одного пользователя подшили к шаблону группы карт другого пользователя 
                        {
                            _selectedAccessGroupTemplate = _template;
                            // The booking right is set on the user before the group's cards are
                            // built, because the card loop below reads _wuser.HasBookingRight.
                            _wuser.HasBookingRight = _raService.HasBookingRight(_template.Field4);
                            _selectedAccessGroupTemplateId = _template.Id;
                            break;  // А тут надо прерывать цикл, потому как в теории у одного пользователя может быть не один шаблон групп доступа,
                                    // а один шаблон с несколькими ТВП в массиве шаблонов. Пока мы рассматриваем ТВП только одного шаблона групп доступа
                                    // если вдруг в запросе оказалось больше одного ТВП с шаблонам групп карт, то возьмем первый из них
                        }
                    }
                }
            }
            // This runs only when an access-group template with a positive Id was found, so a
            // group template with Id 0 would also skip it. The third pass walks that group's own
            // children rather than the user template's.
            if (_selectedAccessGroupTemplateId > 0)
            {
                foreach (WTemplate _template in _selectedAccessGroupTemplate.Templates)
                {
                    if (_template.Type == (int)CardTemplateType.ctField)    //TEMPLATE_TYPE_ELS_CARD
                    {
                        // Cards under the group are matched on Field7 equal to the group
                        // template's Id instead of tid. They get the user id and group id set
                        // explicitly, so the converted card carries both links.
                        if (_template.Field7 == _selectedAccessGroupTemplate.Id)
                        {
                            DbModels.Card _card = new DbModels.Card();
                            if (!PatchHelper.PatchObject(_template.Field2, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            if (!PatchHelper.PatchObject(_template.Field5, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            _card.Name = _template.Name;
                            _card.Id = _template.Id;
                            _card.FkUserNumber = tid;
                            _card.FkBookCardGroup = _selectedAccessGroupTemplateId;
                            ValidationHelperEls.CorrectCard(ref _card);
                            WCard _wcard = WebConverter.ToWCard(_card);
                            if (_wuser.HasBookingRight)                      // добавляем в шаблоны карт пользователя параметр hasBooking
                            {                                                // чтобы хамелеон при редактировании неважно каком
                                _wcard.HasBooking = true;                    // понимал, что это карта с бессуточным бронированием !!!
                            }
                            _wcards.Add(_wcard);
                        }
                    }
                }
            }
            //
            if (_wcards.Count > 0)
            {
                // Cards are assigned only when at least one exists, so with none the Cards
                // property keeps whatever ToWUser set. HasCardBooking becomes true at the first
                // card with HasBooking, and only cards from the access group of a user with
                // booking right can have it.
                _wuser.Cards = _wcards;
                foreach (WCard _wcard in _wcards)
                {
                    if (_wcard.HasBooking)
                    {
                        _wuser.HasCardBooking = true;
                        break;
                    }
                }
            }
            //
            if (_include != null)
            {
                // Each include lookup needs a positive foreign key and include text that contains
                // the entity name in any letter case. Matching is by substring, so
                // include=Department,Floor loads both the department and the floor.
                if (_wuser.FkDepartment != null)
                {
                    if (_wuser.FkDepartment > 0)
                    {
                        if (_include.ToLower().Contains("department"))
                        {
                            // The department filter is Id:'<FkDepartment>', for example Id:'5' for
                            // department 5. A false read is reported as AccessTokenInvalid.
                            QueryHelper _queryHelper = QueryHelper.NewQuery<DbModels.Department>(string.Format("Id:'{0}'", _wuser.FkDepartment.ToString()));
                            if (!_queryHelper.valid)
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            //
                            DbModels.Department _department;
                            if (!_raService.ReadOne<DbModels.Department>(_queryHelper, out _department))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                            }
                            _wuser.Department = WebConverter.ToWDepartment(_department);
                        }
                    }
                }
            }
            if (_include != null)
            {
                if (_wuser.FkUserGroup != null)
                {
                    if (_wuser.FkUserGroup > 0)
                    {
                        // The same pattern loads the user group by FkUserGroup when include
                        // contains usergroup.
                        if (_include.ToLower().Contains("usergroup"))
                        {
                            QueryHelper _queryHelper = QueryHelper.NewQuery<DbModels.Department>(string.Format("Id:'{0}'", _wuser.FkUserGroup.ToString()));
                            if (!_queryHelper.valid)
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            //
                            DbModels.UserGroup _usergroup;
                            if (!_raService.ReadOne<DbModels.UserGroup>(_queryHelper, out _usergroup))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                            }
                            _wuser.UserGroup = WebConverter.ToWUserGroup(_usergroup);
                        }
                    }
                }
            }
            if (_include != null)
            {
                if (_wuser.FkFloor != null)
                {
                    if (_wuser.FkFloor > 0)
                    {
                        // The same pattern loads the floor when include contains floor. On the
                        // user built above, FkFloor starts at 0 and can only become nonzero
                        // through the Field6 patch.
                        if (_include.ToLower().Contains("floor"))
                        {
                            QueryHelper _queryHelper = QueryHelper.NewQuery<DbModels.Department>(string.Format("Id:'{0}'", _wuser.FkFloor.ToString()));
                            if (!_queryHelper.valid)
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            //
                            DbModels.Floor _floor;
                            if (!_raService.ReadOne<DbModels.Floor>(_queryHelper, out _floor))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                            }
                            _wuser.Floor = WebConverter.ToWFloor(_floor);
                        }
                    }
                }
            }
            //
            string _responseString = SerializationHelper.ToJson(_wuser);
            //
            return new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent(_responseString, System.Text.Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// Creates a real user from registration template tid merged with the JSON body. Template
        /// values act as defaults, the body overrides them, and only the cards listed in the body's
        /// Cards array are created.
        /// </summary>
        [HttpPost]
        [Route("api/template/{tid}/user")]

        public HttpResponseMessage SetUser(int tid, [FromBody]JObject job)
        {
            // A zero template id or a missing body is rejected before authentication.
            if (tid == 0 || job == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }
            //
            string _accessToken = HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
            //
            Token _token = LoginHelper.GetToken(Request, _accessToken);
            if (_token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            RaServiceEls _raService = new RaServiceEls();
            if (!_raService.AttachSession(_token.id, _token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            WTemplate _userTemplate;
            // The template tree is loaded exactly as in GetUser, with the same error mapping.
            if (!_raService.GetUserTemplates(tid, out _userTemplate))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (_userTemplate == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }
            //
            DbModels.User _user = new DbModels.User
            {
                Id              = _userTemplate.Id,
                FkDEBPriceList  =   0,
                FkFloor         =   0,
                FkDepartment    =   0,
                FkUserGroup     =   0,
                LastName        =  "",
                FirstName       =  "",
            };
            // This builds the same default user as GetUser, except that Id holds the template's
            // own Id instead of tid, and the body is later required to keep that Id.
            _user.Type = (_userTemplate.Type == (int)CardTemplateType.ctUser) ? 0 : 1;   //RegUser or VisitorReg
            _user.StartDate = null;
            _user.EndDate = null;
            // The department and user group ids come from Field2 and Field3, with -1 folded to 0
            // as in GetUser.
            if (PatchHelper.GetInt(_userTemplate.Field2, out int id))
            {
                if (id == -1)
                {
                    id = 0;
                }
                _user.FkDepartment = id;
            }
            if (PatchHelper.GetInt(_userTemplate.Field3, out id))
            {
                if (id == -1)
                {
                    id = 0;
                }
                _user.FkUserGroup = id;
            }
            if (!string.IsNullOrEmpty(_userTemplate.Field4))
            {
                _user.LastName = _userTemplate.Field4; 
            }
            if (!string.IsNullOrEmpty(_userTemplate.Field5))
            {
                _user.FirstName = _userTemplate.Field5;
            }
            // Field6 is applied with the same PriceList rename. This happens before ToWUser, so
            // the body is patched over the full set of template defaults.
            if (!PatchHelper.PatchObject<DbModels.User>(_userTemplate.Field6.Replace("PriceList", "FkDEBPriceList"), ref _user))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
            }
            //
            WUser _wuser = WebConverter.ToWUser(_user);
            //
            if (!PatchHelper.PatchObject<WUser>(job, ref _wuser))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }
            // The body patch may set Id. Any value other than the template's Id is rejected, so
            // the body must either repeat that Id or leave it unchanged.
            if (_wuser.Id != _user.Id)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }
            //
            List<reject> _rejectList = ValidationHelperEls.ValidateUser(_wuser);
            // ValidateUser returns null when the merged user passes. Any non-null list, even an
            // empty one, is answered with the validation error response.
            if (_rejectList != null)
            {
                return ValidationHelper.GetValidateError(_rejectList);
            }
            //
            WebConverter.CopyToUser(ref _user, _wuser);
            _user.Id = 0;
            //
            DbModels.User _apartmentUser;
            // The last-name check runs on the entity with Id 0. A returned user with a positive Id
            // means CheckUserApartmentLastName found a match, and this is reported as an
            // InputDuplicate rejection on LastName.
            if (!_raService.CheckUserApartmentLastName(_user, out _apartmentUser))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (_apartmentUser.Id > 0)
            {
                return ValidationHelper.GetValidateError(new reject { name = "LastName", code = (int)ErrorHelper.errorcode.InputDuplicate });
            }
            //
            if (_user.StartDate == null)
            {
                // When neither the template nor the body gave a start date, it is taken from
                // PatchHelper.SystemTime, converted to PatchHelper's date string and parsed back
                // into a DateTime.
                string _startDate = PatchHelper.GetDate(PatchHelper.SystemTime);
                _user.StartDate = PatchHelper.GetDateTime(_startDate);
            }
            //
            List<DbModels.Card> _cards = new List<DbModels.Card>();
            // Card templates directly under the user template are collected with FkBookCardGroup
            // 0, so once created they belong to no access group.
            if (_userTemplate.Templates != null)
            {
                foreach (WTemplate _template in _userTemplate.Templates)
                {
                    if (_template.Type == (int)CardTemplateType.ctField)	// TEMPLATE_TYPE_ELS_CARD
                    {
                        if (_template.Field7 == tid)
                        {
                            DbModels.Card _card = new DbModels.Card();
                            if (!PatchHelper.PatchObject(_template.Field2, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            if (!PatchHelper.PatchObject(_template.Field5, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }

                            // The template's Id is kept as the card Id so that body entries can be
                            // matched against it below; it is cleared again before insert.
                            _card.Id = _template.Id;
                            _card.FkUserNumber = 0;
                            _card.Name = _template.Name;
                            _card.FkBookCardGroup = 0;
                            ValidationHelperEls.CorrectCard(ref _card);
                            _cards.Add(_card);
                        }
                    }
                }
            }

            //
            DbModels.ZBookCardGroup _accessGroup = null;
            WTemplate _accessGroupTemplate = null;
            // Builds at most one access group, from the first ctFields child whose Field7 equals
            // tid. FkUser stays 0 until the user row exists.
            if (_userTemplate.Templates != null)
            {
                foreach (WTemplate _template in _userTemplate.Templates)
                {
                    if (_template.Type == (int)CardTemplateType.ctFields)      // TEMPLATE_TYPE_ELS_ACCESSGROUP
                    {
                        if (_template.Field7 == tid)
                        {
                            _accessGroupTemplate = _template;
                            _accessGroup = new DbModels.ZBookCardGroup();

                            _accessGroup.FkUser = 0;
                            _accessGroup.RemindMachine = 0;
                            _accessGroup.RemindPass = 0;
                            _accessGroup.Balance = 0;
                            _accessGroup.CardType = _template.CardType;
                            // Field5 stores the reminder flags as bRemindMachine and bRemindPass.
                            // They are renamed to the entity's RemindMachine and RemindPass only
                            // for this patch.
                            if (!PatchHelper.PatchObject(_template.Field5.Replace("bRemindMachine", "RemindMachine").Replace("bRemindPass", "RemindPass"), ref _accessGroup))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            // The reminder flags are then removed from Field5 so they do not also
                            // end up in Options. This edits Field5 on the template object held for
                            // this request.
                            _template.Field5 = PatchHelper.RemoveOptionFromString(_template.Field5,"bRemindMachine");
                            _template.Field5 = PatchHelper.RemoveOptionFromString(_template.Field5, "bRemindPass");
                            // Options is the remaining Field5 text followed by ¤FkAccessgroups=
                            // and Field4, so Field5 "A=1" and Field4 "3,4" give
                            // "A=1¤FkAccessgroups=3,4".
                            _accessGroup.Options = _template.Field5 + "¤FkAccessgroups=" + _template.Field4;
                            _accessGroup.Name = "";
                            _accessGroup.CardGroupName = "CardGroup";
                            // CardGroupName defaults to CardGroup and otherwise takes the template
                            // name cut to at most 20 characters, so a 25-character name keeps its
                            // first 20.
                            if (!string.IsNullOrEmpty(_template.Name))
                            {
                                if (_template.Name.Length > 20)
                                {
                                    _accessGroup.CardGroupName = _template.Name.Substring(0, 20);
                                }
                                else
                                {
                                    _accessGroup.CardGroupName = _template.Name;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            // _accessGroupTemplate is non-null whenever _accessGroup is, because both are set in
            // the same branch.
            if (_accessGroup != null)
            {   // Если шаблон с типом 8 только что прочитали в этом же запросе, то ТВП 2 у него надо добавить
                foreach (WTemplate _template in _accessGroupTemplate.Templates)
                {
                    if (_template.Type == (int)CardTemplateType.ctField)    // TEMPLATE_TYPE_ELS_CARD
                    {
                        if (_template.Field7 == _accessGroupTemplate.Id)
                        {
                            DbModels.Card _card = new DbModels.Card();
                            if (!PatchHelper.PatchObject(_template.Field2, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }
                            if (!PatchHelper.PatchObject(_template.Field5, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
                            }

                            _card.Id = _template.Id;
                            _card.FkUserNumber = 0;
                            _card.Name = _template.Name;
                            // 123456 marks the cards that belong to the new access group. After
                            // the group row is inserted, the creation loop replaces exactly this
                            // value with the id returned for that row.
                            _card.FkBookCardGroup = 123456;
                            ValidationHelperEls.CorrectCard(ref _card);
                            _cards.Add(_card);
                        }
                    }
                }
            }
            //
            List<DbModels.Card> _userCards = new List<DbModels.Card>();
            //
            JToken _cardsJson = job.GetValue("Cards", StringComparison.OrdinalIgnoreCase);
            // The Cards key is looked up case-insensitively. Each entry's Id is matched against
            // the template-derived cards: entries with no match are skipped, and a template card
            // that is absent from the body is not created.
            if (_cardsJson != null)
            {
                foreach (JToken _cardJson in _cardsJson)
                {
                    // The entry is first read only for its Id. On a match it is rebuilt from a
                    // clone of the template card and then patched with the entry's JSON, so fields
                    // the entry leaves out keep the template's values.
                    WCard _card = _cardJson.ToObject<WCard>();
                    foreach (DbModels.Card _card2 in _cards)
                    {
                        if (_card2.Id == _card.Id)
                        {
                            DbModels.Card _userCard = WebConverter.CloneCard(_card2);
                            _card = WebConverter.ToWCard(_userCard);
                            if (!PatchHelper.PatchObject(_cardJson as JObject, ref _card))
                            {
                                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
                            }
                            // Validation and both duplicate checks run before anything is written,
                            // so a rejected card leaves no user, group or card rows from this
                            // request.
                            _rejectList = ValidationHelperEls.ValidateCard(_card);
                            if (_rejectList != null)
                            {
                                return ValidationHelper.GetValidateError(_rejectList);
                            }
                            WebConverter.CopyToCard(ref _userCard, _card);
                            //
                            bool b;
                            // Each duplicate check returns a status and a flag. A non-Ok status is
                            // returned as the error, while Ok with the flag set becomes a field
                            // rejection on PhoneShort or CardIdentity.
                            ErrorHelper.errorcode _error = _raService.CheckCardPhoneShortDuplicate(_userCard, out b);
                            if (_error != ErrorHelper.errorcode.Ok)
                            {
                                return ErrorHelper.GetErrorResponse(_error);
                            }
                            if (b)
                            {
                                return ValidationHelper.GetValidateError(new reject { name = "PhoneShort", code = (int)ErrorHelper.errorcode.InputDuplicate });
                            }
                            //
                            _error = _raService.CheckCardIdentityDuplicate(_userCard, out b);
                            if (_error != ErrorHelper.errorcode.Ok)
                            {
                                return ErrorHelper.GetErrorResponse(_error);
                            }
                            if (b)
                            {
                                return ValidationHelper.GetValidateError(new reject { name = "CardIdentity", code = (int)ErrorHelper.errorcode.InputDuplicate });
                            }
                            //
                            _userCard.Id = 0;
                            _userCard.RaStamp = "";
                            _userCard.FkUserNumber = 0;
                            _userCard.FkBookCardGroup = _card2.FkBookCardGroup;
                           _userCards.Add(_userCard);
                            // Matching stops at the first template card with that Id, so one body
                            // entry yields at most one card; two entries with the same Id yield
                            // two cards.
                            break;
                        }
                    }
                }
            }
            //
            _user.RaStamp = "";
            // The user is inserted first because the access group and the cards need its id. A
            // false call maps to AccessTokenInvalid and an id below 1 to DbError.
            if (!_raService.CreateOne<DbModels.User>(_user, out int _userId, true))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (_userId < 1)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            //
            int _accessGroupId = 0;
            // The access group is inserted only when the template tree had one, and it is owned by
            // the new user.
            if (_accessGroup != null)
            {
                _accessGroup.Id = 0;
                _accessGroup.FkUser = _userId;
                if (!_raService.CreateOne<DbModels.ZBookCardGroup>(_accessGroup, out _accessGroupId, true))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                }
                if (_accessGroupId < 1)
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                }
            }

            // Each card is linked to the new user, and cards carrying 123456 move to the new
            // group, so with group id 57 they get 57, while cards with 0 keep no group. A card
            // carries 123456 only when a group was built, so _accessGroupId is never 0 for such a
            // card.
            foreach (DbModels.Card _userCard in _userCards)
            {
                _userCard.FkUserNumber = _userId;
                if (_userCard.FkBookCardGroup == 123456) 
                    _userCard.FkBookCardGroup = _accessGroupId;
                //
                if (!_raService.CreateOne<DbModels.Card>(_userCard, out int _userCardId, true))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                }
                if (_userCardId < 1)
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                }
            }
            //
            ErrorHelper.errorcode error = _raService.FixUserCardsPortRegister(_userId);
            // FixUserCardsPortRegister runs after all cards exist. Ok and ObjectNotExists both
            // continue to the camping step and the response, and any other code is returned as the
            // error.
            switch (error)
            {
                case ErrorHelper.errorcode.Ok:
                case ErrorHelper.errorcode.ObjectNotExists:
                    {
                        // GetELSDebCamping returning -1 is reported as DbError. Only the value 1
                        // leads to a check-in, and only for a user with a nonzero FkDEBPriceList.
                        if (!_raService.GetELSDebCamping(out int startCamper))
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                        }
                        if (startCamper == -1)
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                        }
                        if (startCamper == 1)
                        {
                            if (_user.FkDEBPriceList != null)
                            {
                                if (_user.FkDEBPriceList != 0)
                                {
                                    // The check-in start is the user's start date in PatchHelper's
                                    // date string form with six zero digits appended.
                                    string _startDate = PatchHelper.GetDate(_user.StartDate) + "000000";
                                    if (!_raService.CampingCheckIn(_userId, _startDate, out bool _workDone))
                                    {
                                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                                    }
                                    // A successful call that reports _workDone as false is treated
                                    // as a database error.
                                    if (!_workDone)
                                    {
                                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                                    }
                                }
                            }
                        }
                        //
                        QueryHelper _queryHelper = QueryHelper.NewQuery<IWUser>(string.Format("Id:'{0}'", _userId.ToString()));
                        if (!_queryHelper.valid)
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
                        }
                        DbModels.Els.VElsUser _createdUser;
                        // The created user is read back through DbModels.Els.VElsUser by its new
                        // id, and that read result, not the request body, is serialized in the
                        // response.
                        if (!_raService.ReadOne<DbModels.Els.VElsUser>(_queryHelper, out _createdUser))
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                        }
                        if (_createdUser == null)
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
                        }
                        //
                        string _responseString = SerializationHelper.ToJson(WebConverter.ToWUser(_createdUser));
                        //
                        return new HttpResponseMessage(System.Net.HttpStatusCode.OK)
                        {
                            Content = new StringContent(_responseString, System.Text.Encoding.UTF8, "application/json")
                        };
                    }
                // Any code from FixUserCardsPortRegister other than Ok or ObjectNotExists is
                // returned unchanged as the error response.
                default:
                    return ErrorHelper.GetErrorResponse(error);
            }
        }

        /// <summary>
        /// Adds one card built from card template tid to the existing user uid. When the template
        /// has exactly one child template, the user's access group is found or created first.
        /// </summary>
        [HttpPost]
        [Route("api/template/{tid}/user/{uid}/createcard")]

        public HttpResponseMessage CreateCard(int tid, int uid, [FromBody]JObject job)
        {
            // Both ids must be nonzero before authentication; negative values are not rejected
            // here.
            if (tid == 0 || uid == 0)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }
            //
            string _accessToken = HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
            //
            Token _token = LoginHelper.GetToken(Request, _accessToken);
            if (_token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            RaServiceEls _raService = new RaServiceEls();
            if (!_raService.AttachSession(_token.id, _token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            //
            WTemplate _cardTemplates = null;
            // The parent template's Field2, Field5 and Name define the card, and its single child,
            // when present, defines the access group.
            if (!_raService.GetCardTemplates(tid, ref _cardTemplates))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (_cardTemplates == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }
            //
            int _accessGroup = 0;
            if (_cardTemplates.Templates != null)
            {
                // Exactly one child is treated as the access-group template. With zero or several
                // children, no group is looked up or created, and the card gets FkBookCardGroup 0.
                if (_cardTemplates.Templates.Count == 1)
                {
                    WTemplate _accessGroupTemplate = _cardTemplates.Templates.FirstOrDefault();
                    //
                    DbModels.ZBookCardGroup _existingAccessGroup;
                    // Looks for a group already owned by uid using the filter FkUser:'<uid>', for
                    // example FkUser:'12'. If one is found its Id is reused and nothing new is
                    // created, so repeated calls for the same user share that group.
                    QueryHelper _queryHelper = QueryHelper.NewQuery<DbModels.ZBookCardGroup>(string.Format("FkUser:'{0}'", uid.ToString()));
                    if (!_queryHelper.valid)
                    {
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
                    }
                    if (!_raService.ReadOne<DbModels.ZBookCardGroup>(_queryHelper, out _existingAccessGroup))
                    {
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                    }
                    if (_existingAccessGroup == null)
                    {
                        _existingAccessGroup = new DbModels.ZBookCardGroup();
                    }
                    else
                    {
                        _accessGroup = _existingAccessGroup.Id;
                    }
                    //
                    if (_accessGroup == 0)
                    {
                        // A new group builds Options and CardGroupName from the child template the
                        // same way SetUser does. Here Field5 is used unchanged, with no bRemind
                        // renaming or removal, and RemindMachine, RemindPass, Balance and CardType
                        // are not set.
                        _existingAccessGroup.FkUser = uid;
                        _existingAccessGroup.Options = _accessGroupTemplate.Field5 + "¤FkAccessgroups=" + _accessGroupTemplate.Field4;
                        _existingAccessGroup.Name = "";
                        _existingAccessGroup.CardGroupName = "CardGroup";
                        if (!string.IsNullOrEmpty(_accessGroupTemplate.Name))
                        {
                            if (_accessGroupTemplate.Name.Length > 20)
                            {
                                _existingAccessGroup.CardGroupName = _accessGroupTemplate.Name.Substring(0, 20);
                            }
                            else
                            {
                                _existingAccessGroup.CardGroupName = _accessGroupTemplate.Name;
                            }
                        }
                        // The new id is written straight into _accessGroup, which becomes the
                        // card's FkBookCardGroup.
                        if (!_raService.CreateOne<DbModels.ZBookCardGroup>(_existingAccessGroup, out _accessGroup, true))
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                        }
                        if (_accessGroup < 1)
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                        }
                    }
                }
            }
            //
            DbModels.Card _card = new DbModels.Card();
            // The card comes from the parent template, with Field2 and then Field5 as on the other
            // paths. Unlike those paths, its Id is not taken from the template, so the new Card
            // keeps its default Id for insert.
            if (!PatchHelper.PatchObject(_cardTemplates.Field2, ref _card))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
            }
            if (!PatchHelper.PatchObject(_cardTemplates.Field5, ref _card))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.OtherError);
            }
            _card.Name = _cardTemplates.Name;
            _card.FkUserNumber = uid;
            _card.FkBookCardGroup = _accessGroup;

            // CorrectCard runs after the owner and group are set, so it sees the final links.
            ValidationHelperEls.CorrectCard(ref _card);
            //
            int _cardId;
            if (!_raService.CreateOne<DbModels.Card>(_card, out _cardId, true))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (_cardId < 1)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }
            // FixUserCardsPortRegister is called for the whole user after the insert. As in
            // SetUser, Ok and ObjectNotExists both lead to reading back the card, and other codes
            // are returned.
            ErrorHelper.errorcode error = _raService.FixUserCardsPortRegister(uid);
            switch (error)
            {
                case ErrorHelper.errorcode.Ok:
                case ErrorHelper.errorcode.ObjectNotExists:
                    {
                        QueryHelper _queryHelper = QueryHelper.NewQuery<IWCard>(string.Format("Id:'{0}'", _cardId.ToString()));
                        if (!_queryHelper.valid)
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
                        }
                        DbModels.Els.VElsCard _newCard;
                        // The new card is read through DbModels.Els.VElsCard by its new id and
                        // returned as a WCard; a null read gives ObjectNotExists.
                        if (!_raService.ReadOne<DbModels.Els.VElsCard>(_queryHelper, out _newCard))
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                        }
                        if (_newCard == null)
                        {
                            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
                        }
                        //
                        string _responseString = SerializationHelper.ToJson(WebConverter.ToWCard(_newCard));
                        //
                        return new HttpResponseMessage(System.Net.HttpStatusCode.OK)
                        {
                            Content = new StringContent(_responseString, System.Text.Encoding.UTF8, "application/json")
                        };
                    }
                default:
                    return ErrorHelper.GetErrorResponse(error);
            }
        }
    }
}
