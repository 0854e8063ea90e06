/*
 * Provides service operations for card users, name and card-number duplicate checks, card and user
 * templates, system settings, camping debit periods, message units, bookings and the
 * registration-info flag on a member's panel cards. Data is read and written through the inherited
 * _dbProvider and the ReadOne, ReadMany, Save and Delete helpers, while searches, camping actions
 * and booking sends go to the inherited _webProvider. Most bool methods return false only when a
 * caught ApplicationException carries the TokenFail text; other ApplicationExceptions are logged,
 * the method returns true, and its out value is often cleared. The errorcode methods turn a false
 * helper result into AccessTokenInvalid and a missing result or wrong affected-row count into
 * DbError. CampingCheckOut blocks on a ManualResetEvent while a background WaitRunner polls async
 * events and reports the outcome through a shared WaitStatus.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;
using DaldaLia.M5.DataAccessContract.DataObjects;
using DaldaLia.M5.RcardService.Proxy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using Template = RaEntityFrameworkContext.Fenvatia.Models.Template;
using User = RaEntityFrameworkContext.Fenvatia.Models.User;

namespace WebAppELS.Models
{
    /// <summary>
    /// Relies on inherited members (_webProvider, _dbProvider, _tLogger, TokenFail and the ReadOne,
    /// ReadMany, Save, SaveMany, DeleteOne and DeleteMany helpers), so every method here shares the
    /// base class's connection and token state.
    /// </summary>
    public class RaServiceEls : RaService
    {
        /// <summary>
        /// Mutable holder shared by reference between CampingCheckOut and its WaitRunner, so the
        /// runner thread can hand back a result after its Run method ends.
        /// </summary>
        private class WaitStatus
        {
            /// <summary>
            /// Starts false and is set true only when the awaited event arrives with Error 0, so a
            /// timeout reads as failure.
            /// </summary>
            public bool status;

            public WaitStatus()
            {
                this.status = false;
            }
        }

        /// <summary>
        /// Polls the web provider for async server events until one with the wanted id shows up or
        /// the time budget runs out, then signals the waiting thread through the ManualResetEvent.
        /// </summary>
        private class WaitRunner
        {
            private ManualResetEvent _ev;
            private IWebProvider _provider;
            /// <summary>
            /// Remaining wait budget in milliseconds; each poll pass takes 50 off it.
            /// </summary>
            private int _sleep;
            private WaitStatus _ws;
            /// <summary>
            /// Event id to wait for; only events with this Id affect the status or end the loop.
            /// </summary>
            private int _id;

            internal WaitRunner(ManualResetEvent ev, IWebProvider provider, int sleep, int id, WaitStatus ws)
            {
                this._ev = ev;
                this._provider = provider;
                this._sleep = sleep;
                this._ws = ws;
                this._id = id;
            }

            /// <summary>
            /// Runs on its own thread. With the 10000 ms budget used by CampingCheckOut the loop
            /// makes at most 200 passes, and because the budget only counts the 50 ms sleeps, time
            /// spent inside GetAsyncEvents makes the real wait longer than the budget.
            /// </summary>
            internal void Run()
            {
                // Clears any earlier value so a run that never sees the event reports failure.
                this._ws.status = false;
                Thread.Sleep(10);
                while (this._sleep > 0)
                {
                    // Each call returns a batch of pending events; a null or empty batch just
                    // leads to the next sleep.
                    List<AsyncServerEvent> list = _provider.GetAsyncEvents();
                    if (list != null && list.Count() > 0)
                    {
                        foreach (var item in list)
                        {
                            // If a batch holds several events with the wanted id, the last one in
                            // the list decides the status, since each match overwrites it.
                            if (item.Id == this._id)
                            {
                                if (item.Error == 0)
                                {
                                    this._ws.status = true;
                                }
                                else
                                {
                                    this._ws.status = false;
                                }
                            }
                        }
                        // Stops polling as soon as a batch has contained the wanted event, whether
                        // it reported success or an error.
                        if (list.Any(item => item.Id == this._id))
                        {
                            break;
                        }
                    }
                    Thread.Sleep(50);
                    // Counts down by the sleep length, so the loop ends once the 50 ms steps add
                    // up to the starting budget.
                    this._sleep -= 50;
                }
                // Must run on every exit from the loop, including a timeout; otherwise the
                // ev.WaitOne in CampingCheckOut would never return.
                this._ev.Set();
            }
        }

        /// <summary>
        /// SQL fragment that takes the 8 characters starting at position 9 of DatePeriods and, when
        /// all 8 are present, compares them with today's date formatted by convert style 112
        /// (yyyymmdd). A row counts as expired when that stored 8-digit value sorts before today's;
        /// a shorter or NULL DatePeriods never matches, so such rows land on the not-expired side.
        /// </summary>
        private const string ExpiredCheck = "(len(substring(isnull(DatePeriods, ''), 9, 8)) = 8 and convert(varchar(10), getdate(), 112) > substring(isnull(DatePeriods,''), 9, 8))";
        #region User
        /// <summary>
        /// Lets the web provider run the search and return one page of user ids plus the full hit
        /// count, then loads each id's VElsUser row and converts it to a WUser. The list can hold
        /// fewer entries than the page size when a row can no longer be loaded.
        /// </summary>
        public bool SearchCardUsers(QueryHelper opt, out ICollection<WUser> retObj, out long totalCount)
        {
            retObj = new List<WUser>();
            totalCount = 0;
            try
            {
                string filter = opt.filter;
                if (string.IsNullOrEmpty(filter))
                {
                    filter = "";
                }
                else
                {
                    // Replaces the pseudo-condition expired=1 or expired=0 with the SQL check or
                    // its negation; only one of the two is replaced, and expired=1 wins if both
                    // are present.
                    if (filter.Contains("expired=1"))
                    {
                        filter = filter.Replace("expired=1", ExpiredCheck);
                    }
                    else if (filter.Contains("expired=0"))
                    {
                        filter = filter.Replace("expired=0", "not " + ExpiredCheck);
                    }
                    // A non-empty filter is passed on with a leading " and ", while an empty
                    // filter stays the empty string.
                    filter = " and " + filter;
                }
                var qr = _webProvider.ElsWebAdmin_SearchCard(filter, opt.offset, opt.limit);
                totalCount = qr.TotalCount;
                // qr.Data is treated as a non-generic list of int ids; the Cast throws if it holds
                // any other type.
                if (((IList)qr.Data).Count > 0)
                {
                    List<int> ids = ((IList)qr.Data).Cast<int>().ToList();
                    foreach (var id in ids)
                    {
                        // Loads one row per id with the caller's include list, so a page of N ids
                        // costs N further queries.
                        var data = _dbProvider.SelectOne<VElsUser>("Id==" + id.ToString(), opt.include);
                        if (data != null)
                        {
                            WUser wdata = WebConverter.ToWUser(data);
                            retObj.Add(wdata);
                        }
                    }
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                // A token failure is the only case that returns false; the caller can tell it
                // apart from other errors, which return true with retObj set to null.
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
                // Other ApplicationExceptions discard any partially filled list so the caller gets
                // null rather than a partial page.
                retObj = null;
            }
            return true;
        }

        /// <summary>
        /// Reports a conflict through result when another apartment-type user with an active card
        /// status already has the same last name. The return value is false only on token failure.
        /// </summary>
        public bool CheckUserApartmentLastName(User check, out User result)
        {
            // The default result (Id 0, LastName "-") means no conflict; a conflict is recognised
            // by result holding the other user.
            result = new User() { Id = 0, Type = check.Type, LastName = "-" };
            try
            {
                // Non-apartment users skip the check and keep the default result.
                if (check.Type != (int)UserType.Apartment)
                {
                    // return ok, because of non apartment users must not be tested
                    return true;
                }
                int statusHasNoCard = 4;
                string opt;
                if (check.Id > 0)
                {
                    // When the user already exists, its own Id is sent as an Id! term and status 4
                    // as a Status! term. Type '1' is the type value this query uses for apartment
                    // users.
                    opt = string.Format("LastName:'{0}';Type:'1';Id!:'{1}';Status!:'{2}'", check.LastName, check.Id.ToString(), statusHasNoCard.ToString());
                }
                else
                {
                    opt = string.Format("LastName:'{0}';Type:'1';Status!:'{1}'", check.LastName, statusHasNoCard.ToString());
                }
                var qr = QueryHelper.NewQuery<IWUser>(opt);
                // A query string that QueryHelper rejects is treated as no conflict rather than as
                // an error.
                if (!qr.valid)
                {
                    return true;
                }
                var cuser = _dbProvider.SelectOne<User>(qr.filter, qr.include);
                // The Id comparison also keeps the checked user itself from being reported as its
                // own duplicate.
                if (cuser != null && cuser.Id != check.Id)
                {
                    result = cuser;
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same check as CheckUserApartmentLastName but across users of every type, with no Type
        /// term in the query and no type guard. The default result (Id 0, LastName "-") again means
        /// no conflict.
        /// </summary>
        public bool CheckUniqueLastName(User check, out User result)
        {
            result = new User() { Id = 0, Type = check.Type, LastName = "-" };
            try
            {
                int nStatusHasNoCard = 4;
                string opt;
                if (check.Id > 0)
                {
                    opt = string.Format("LastName:'{0}';Id!:'{1}';Status!:'{2}'", check.LastName, check.Id.ToString(), nStatusHasNoCard.ToString());
                }
                else
                {
                    opt = string.Format("LastName:'{0}';Status!:'{1}'", check.LastName, nStatusHasNoCard.ToString());
                }
                var qr = QueryHelper.NewQuery<IWUser>(opt);
                if (!qr.valid)
                {
                    return true;
                }
                var cuser = _dbProvider.SelectOne<User>(qr.filter, qr.include);
                if (cuser != null && cuser.Id != check.Id)
                {
                    result = cuser;
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets result true when the short phone number of a Type 4 card clashes with another Type
        /// 4 card whose user counts as present. A clash is either a stored number that is a prefix
        /// of this one or one that begins with this one. The errorcode reports query and database
        /// problems separately from result.
        /// </summary>
        public ErrorHelper.errorcode CheckCardPhoneShortDuplicate(Card check, out bool result)
        {
            result = false;

            // A null card, a non-phone card or a blank PhoneShort counts as no duplicate and
            // returns Ok at once.
            if (check == null || check.Type != (int)CardType.PhoneCard || string.IsNullOrEmpty(check.PhoneShort) || check.PhoneShort.Trim().Length == 0)
            {
                return ErrorHelper.errorcode.Ok;
            }
            string sPhoneShort, sSplitter, sPhoneShort1, sCurPhoneShort;
            Card memCard;
            sPhoneShort = check.PhoneShort.Trim();
            // Only the first 6 characters take part, so "1234567" is checked as "123456".
            if (sPhoneShort.Length > 6)
            {
                sPhoneShort = sPhoneShort.Substring(0, 6);
            }
            sSplitter = sCurPhoneShort = sPhoneShort1 = "";
            char[] ch = sPhoneShort.ToCharArray();
            // Builds ¤-joined alternatives for every proper prefix. For "12345" the loop runs for
            // i 0 to 3 and produces
            // PhoneShort:'1'¤PhoneShort:'12'¤PhoneShort:'123'¤PhoneShort:'1234'.
            for (int i = 0; i < ch.Count() - 1; i++)
            {
                sCurPhoneShort += ch[i];
                sPhoneShort1 = sPhoneShort1 + sSplitter + "PhoneShort:'" + sCurPhoneShort + "'";
                sSplitter = "¤";
            }
            // Adds the full number with a trailing *, giving …¤PhoneShort:'12345*' for the
            // example, the form the code's own comment calls a PhoneShort* card. A one-character
            // number has no prefixes and ends up with only this term.
            sPhoneShort1 = sPhoneShort1 + sSplitter + "PhoneShort:'" + sPhoneShort + "*'";

            memCard = null;
            // When an existing card is being edited, its stored row and user are loaded so the
            // move-in/move-out exception below can compare users.
            if (check.Id > 0)
            {
                string opt = string.Format("Id:'{0}'", check.Id);
                string includes = "User";
                var qr2 = QueryHelper.NewQuery<Card>(opt,includes);
                if (!qr2.valid)
                {
                    // An invalid query for the card's own row ends the check with no duplicate
                    // reported.
                    return ErrorHelper.errorcode.Ok;
                }
                if (!this.ReadOne<Card>(qr2, out memCard))
                {
                    return ErrorHelper.errorcode.AccessTokenInvalid;
                }
                // if no card found, has to be a DbError, we expected atleast ourself
                if (memCard == null)
                {
                    return ErrorHelper.errorcode.DbError;
                }
            }

            // 1. select all active cards with PhoneShort between the full and partly PhoneShort-arrays (the array == editting card.PhoneShort)
            // 2. check membercard
            // 3. if active == yes && has user == yes, return true
            string apartCardFilt = "";
            // Excludes the edited card by Id so it cannot match itself; a new card (Id 0) has no
            // such term.
            if (check.Id > 0)
            {
                apartCardFilt = string.Format("Type:'4';({0});Id!:'{1}'",sPhoneShort1,check.Id);
            }
            else
            {
                apartCardFilt = string.Format("Type:'4';({0})",sPhoneShort1);
            }
            var qr1 = QueryHelper.NewQuery<Card>(apartCardFilt,"User");
            if (!qr1.valid)
            {
                return ErrorHelper.errorcode.InputInvalid;
            }
            ICollection<Card> apartCards;
            if (!this.ReadMany<Card>(qr1, out apartCards))
            {
                return ErrorHelper.errorcode.AccessTokenInvalid;
            }
            if (apartCards == null)
            {
                return ErrorHelper.errorcode.DbError;
            }
            // Cards without a user are ignored, as are users whose status is none of Active,
            // MovedOutSoon or MovedInSoon.
            foreach (Card apCard in apartCards)
            {
                if (apCard.User != null)
                {
                    // A matching card held by an active or soon-leaving user is a duplicate
                    // straight away.
                    if (apCard.User.Status == (int)ElsUserStatus.Active || apCard.User.Status == (int)ElsUserStatus.MovedOutSoon)
                    {
                        // if we found a PhoneShort* Card = yes
                        result = true;
                        break;
                    }
                    else if (apCard.User.Status == (int)ElsUserStatus.MovedInSoon)
                    {
                        // if we found a other-side Card = yes;
                        if (memCard != null
                            && memCard.User != null
                            && apCard.User.FkParent.HasValue
                            && memCard.User.Status == (int)ElsUserStatus.MovedOutSoon
                            && memCard.User.Id == apCard.User.FkParent.GetValueOrDefault())
                        {
                            // A soon-arriving user's card is allowed when the edited card belongs
                            // to a soon-leaving user who is that arriving user's FkParent, so a
                            // number can pass from the leaving to the arriving user. Any other
                            // MovedInSoon match is a duplicate.
                            continue;
                        }
                        result = true;
                        break;
                    }
                }
            }
            // Ok only means the check ran; the answer itself is in result.
            return ErrorHelper.errorcode.Ok;
        }

        /// <summary>
        /// Sets result true when the CardIdentity of a non-phone card is already used by a card of
        /// another member number, or when more than 15 cards of the same member number with
        /// qualifying users share it.
        /// </summary>
        public ErrorHelper.errorcode CheckCardIdentityDuplicate(Card check, out bool result)
        {
            result = false;

            // Phone cards and empty identities are not checked.
            if (check == null || check.Type == (int)CardType.PhoneCard || string.IsNullOrEmpty(check.CardIdentity))
            {
                return ErrorHelper.errorcode.Ok;
            }
            string CardIdentity = check.CardIdentity.Trim();
            // After trimming, an empty identity or the value "0" is also treated as no identity.
            if (CardIdentity.Length == 0 || CardIdentity.Equals("0"))
            {
                return ErrorHelper.errorcode.Ok;
            }
            string opt = "";
            // For an edited card the ¤ group also fetches the card's own row, even when its
            // identity changed, so its member number can be read below.
            if (check.Id > 0)
            {
                opt = string.Format("Type!:'4';(CardIdentity:'{0}'¤Id:'{1}')", CardIdentity, check.Id);
            }
            else
            {
                opt = string.Format("Type!:'4';CardIdentity:'{0}'", CardIdentity);
            }
            var qr = QueryHelper.NewQuery<Card>(opt,"User");
            if (!qr.valid)
            {
                return ErrorHelper.errorcode.InputInvalid;
            }
            ICollection<Card> cards;
            if (!this.ReadMany<Card>(qr, out cards))
            {
                return ErrorHelper.errorcode.AccessTokenInvalid;
            }
            if (cards == null)
            {
                return ErrorHelper.errorcode.DbError;
            }
            // No cards sharing the identity means no duplicate.
            if (cards.Count() == 0)
            {
                return ErrorHelper.errorcode.Ok;
            }

            // check if the edited cards mem_number is not the same on any other edited card
            // with this code we are able to edit a group of units belonging to one (and same) membernumber
            int dwMemberNumInEditedCard = 0;
            // Picks up the member number stored on the edited card's own row; it stays 0 for a new
            // card or when the row has no FkUserNumber.
            if (check.Id > 0)
            {
                foreach (Card card in cards)
                {
                    if (card.Id == check.Id)
                    {
                        dwMemberNumInEditedCard = card.FkUserNumber.GetValueOrDefault();
                    }
                }
            }

            // nCountValidCard sums up the number of valid cards
            // more then 15 valid cards with CardIdentity are not allowed! 
            int nCountValidCard = 0;
            // Only cards whose user is Active, MovedOutSoon or MovedInSoon count; cards without a
            // user or with any other status are skipped.
            foreach (Card card in cards)
            {
                if (card.User != null)
                {
                    if (card.User.Status == (int)ElsUserStatus.Active || card.User.Status == (int)ElsUserStatus.MovedOutSoon || card.User.Status == (int)ElsUserStatus.MovedInSoon)
                    {
                        // Without a member number to compare against, any counting card sharing
                        // the identity is a duplicate.
                        if (dwMemberNumInEditedCard == 0)
                        {
                            result = true;
                            return ErrorHelper.errorcode.Ok;
                        }
                        else if (card.FkUserNumber.HasValue && dwMemberNumInEditedCard == card.FkUserNumber.GetValueOrDefault())
                        {
                            // Cards of the same member number, the edited card itself included if
                            // its user counts, are tallied instead of rejected.
                            nCountValidCard++;
                        }
                        else
                        {
                            // A card of a different member number, or one with no FkUserNumber, is
                            // a duplicate.
                            result = true;
                            return ErrorHelper.errorcode.Ok;
                        }
                    }
                }
            }

            // The limit is on the tally. For example 15 same-member cards pass, while a 16th makes
            // result true.
            if (nCountValidCard > 15)
            {
                // more then 15 valid cards with CardIdentity are not allowed! 
                result = true;
            }

            return ErrorHelper.errorcode.Ok;
        }

        /// <summary>
        /// Loads the ctField template with the given id and attaches, as its only sub-template, the
        /// ctFields template whose Id equals its Field7. retObj stays null when no such template
        /// exists, and the method still returns true.
        /// </summary>
        public bool GetCardTemplates(int id, ref WTemplate retObj)
        {
            retObj = null;
            try
            {
                // Every template is loaded once, ordered by Id, and all matching is done in
                // memory.
                List<Template> templates = _dbProvider.Select<Template>(null, null, -1, -1, "Id ASC").ToList();
                foreach (Template template in templates)
                {
                    // The loop goes on through all templates after a match; a later template that
                    // also matched would replace retObj.
                    if (template.Type == (int)CardTemplateType.ctField && template.Id == id)
                    {
                        List<WTemplate> innerTemplates = new List<WTemplate>();
                        retObj = WebConverter.ToWTemplate(template);
                        foreach (Template t in templates) // find sub template
                        {
                            // Field7 is used here as the id of the owning ctFields group; only the
                            // first such group is taken.
                            if (t.Type == (int)CardTemplateType.ctFields && t.Id == template.Field7)
                            {
                                innerTemplates.Add(WebConverter.ToWTemplate(t));
                                break;
                            }
                        }
                        if (innerTemplates.Count > 0)
                        {
                            retObj.Templates = innerTemplates;
                        }
                    }
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
                retObj = null;
            }
            return true;
        }

        /// <summary>
        /// Builds a two-level tree for the ctUser or ctUserClone template with the given id.
        /// Children are the templates whose Field7 points at it; ctField children are added as
        /// leaves, and ctFields children carry their own ctField children. retObj is null when the
        /// id does not match a user template.
        /// </summary>
        public bool GetUserTemplates(int id, out WTemplate retObj)
        {
            retObj = null;
            try
            {
                List<Template> templates = _dbProvider.Select<Template>(null, null, -1, -1, "Id ASC").ToList();
                foreach (Template template in templates)
                {
                    // Skips every template that is not a user-type template with the requested id.
                    if ((template.Type != (int)CardTemplateType.ctUser && template.Type != (int)CardTemplateType.ctUserClone) ||(template.Id != id))
                    {
                        continue;
                    }
                    retObj = WebConverter.ToWTemplate(template);
                    List<WTemplate> innerTemplates = new List<WTemplate>();
                    foreach (Template t in templates) // find sub template
                    {
                        // Children of other types than ctField and ctFields are ignored.
                        if (t.Field7 == template.Id)
                        {
                            if (t.Type == (int)CardTemplateType.ctField)
                            {
                                WTemplate newT = WebConverter.ToWTemplate(t);
                                innerTemplates.Add(newT);
                            }
                            else if (t.Type == (int)CardTemplateType.ctFields)
                            {
                                // A ctFields child gets its own ctField children as a nested list,
                                // and is added even when that list is empty.
                                List<WTemplate> innerInnerTemplates = new List<WTemplate>();
                                WTemplate newT1 = WebConverter.ToWTemplate(t);
                                foreach (Template t1 in templates) // find sub template
                                {
                                    if (t1.Field7 == t.Id && t1.Type == (int)CardTemplateType.ctField)
                                    {
                                        WTemplate newT2 = WebConverter.ToWTemplate(t1);
                                        innerInnerTemplates.Add(newT2);
                                    }

                                }
                                if (innerInnerTemplates.Count > 0)
                                {
                                    newT1.Templates = innerInnerTemplates;
                                }
                                innerTemplates.Add(newT1);
                            }
                        }
                    }
                    if (innerTemplates.Count > 0)
                    {
                        retObj.Templates = innerTemplates;
                    }
                    // Only the first matching user template is built.
                    break;
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
                retObj = null;
            }
            return true;
        }

        /// <summary>
        /// Builds the full template list: one entry per user template with its fields flattened
        /// beneath it, plus a final entry holding every top-level card type. HasBooking is 0 for
        /// fields taken directly and 1 for fields reached through a ctFields group, whose Field3
        /// gives CardGroupType.
        /// </summary>
        public bool GetAllTemplates(ref ICollection<WTemplate> retList)
        {
            retList = new List<WTemplate>();
            List<WTemplate> miscList = new List<WTemplate>();
            try
            {
                List<Template> templates = _dbProvider.Select<Template>(null, null, -1, -1, "Id ASC").ToList();
                foreach (Template template in templates)
                {
                    // misc
                    if (template.Type == (int)CardTemplateType.ctField && template.Field7 == 0)
                    {
                        {
                            // A ctField with Field7 0 belongs to no parent and goes into the misc
                            // list without booking or card group.
                            WTemplate miscCardType = WebConverter.ToWTemplate(template);
                            miscCardType.HasBooking = 0;
                            miscCardType.CardGroupType = 0;
                            int co;
                            // CardType is taken from a "Type" option inside Field2 when one can be
                            // read as an integer; otherwise the value from the converter stays.
                            if (PatchHelper.TryGetOptionIntValue(template.Field2, "Type", out co))
                            {
                                miscCardType.CardType = co;
                            }
                            miscList.Add(miscCardType);
                        }
                        continue;
                    }

                    // with booking
                    if (template.Type == (int)CardTemplateType.ctFields && template.Field7 == 0)
                    {
                        // A top-level ctFields group adds each of its ctField children to the misc
                        // list; the group template itself is not added.
                        foreach (Template t in templates)
                        {
                            if (t.Field7 == template.Id)
                            {
                                if (t.Type == (int)CardTemplateType.ctField)
                                {
                                    WTemplate bookingCardType = WebConverter.ToWTemplate(t);
                                    bookingCardType.HasBooking = 1;
                                    int value;
                                    // The group's Field3 supplies CardGroupType for every child of
                                    // that group; if it is not an integer, CardGroupType keeps the
                                    // converter's value.
                                    if (PatchHelper.GetInt(template.Field3, out value))
                                    {
                                        bookingCardType.CardGroupType = value;
                                    }
                                    if (PatchHelper.TryGetOptionIntValue(t.Field2, "Type", out value))
                                    {
                                        bookingCardType.CardType = value;
                                    }
                                    miscList.Add(bookingCardType);
                                }
                            }
                        }
                        continue;
                    }

                    // Any other template type that is not a user template is dropped here.
                    if (template.Type != (int)CardTemplateType.ctUser && template.Type != (int)CardTemplateType.ctUserClone)
                    {
                        continue;
                    }

                    // User templates collect the templates whose Field7 points at them, in the
                    // same Id order as the loaded list.
                    WTemplate retObj = WebConverter.ToWTemplate(template);
                    {
                        List<WTemplate> innerTemplates = new List<WTemplate>();
                        foreach (Template t in templates) // find sub template
                        {
                            if (t.Field7 == template.Id)
                            {
                                if (t.Type == (int)CardTemplateType.ctField)
                                {
                                    WTemplate newT = WebConverter.ToWTemplate(t);
                                    newT.HasBooking = 0;
                                    newT.CardGroupType = 0;
                                    int value;
                                    if (PatchHelper.TryGetOptionIntValue(t.Field2, "Type", out value))
                                    {
                                        newT.CardType = value;
                                    }
                                    innerTemplates.Add(newT);
                                }
                                else if (t.Type == (int)CardTemplateType.ctFields)
                                {
                                    // Grandchildren under a ctFields child are added directly to
                                    // the user's list rather than nested, unlike GetUserTemplates.
                                    foreach (Template t1 in templates) // find sub template
                                    {
                                        if (t1.Field7 == t.Id && t1.Type == (int)CardTemplateType.ctField)
                                        {
                                            WTemplate newT = WebConverter.ToWTemplate(t1);
                                            newT.HasBooking = 1;
                                            int value;
                                            if (PatchHelper.GetInt(t.Field3, out value))
                                            {
                                                newT.CardGroupType = value;
                                            }
                                            if (PatchHelper.TryGetOptionIntValue(t1.Field2, "Type", out value))
                                            {
                                                newT.CardType = value;
                                            }
                                            innerTemplates.Add(newT);
                                        }
                                    }
                                }
                            }
                        }
                        if (innerTemplates.Count > 0)
                        {
                            retObj.Templates = innerTemplates;
                        }
                        retList.Add(retObj);
                    }
                }
                // The misc list is appended after all user templates as one WTemplate with only
                // Templates set, and only when it has entries.
                if (miscList.Count > 0)
                {
                    retList.Add(new WTemplate { Templates = miscList });
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
                retList = null;
            }
            return true;
        }

        /// <summary>
        /// Returns true when at least one of the comma-separated access group ids has ELSAssigned
        /// above 0. Every failure, token failure included, returns false, so the caller cannot tell
        /// an error from a missing right.
        /// </summary>
        public bool HasBookingRight(string groupids)
        {
            if (string.IsNullOrEmpty(groupids))
            {
                return false;
            }
            string opt = "";
            string sep = "";
            // Empty parts are skipped, so "3,,7" becomes '3','7' and the query id:('3','7'). An
            // input of only commas yields id:().
            foreach (var one in groupids.Split(new char[] { ',' }))
            {
                if (!string.IsNullOrEmpty(one))
                {
                    opt += sep + "'" + one + "'";
                    sep = ",";
                }
            }
            try
            {
                // Rejected query strings are treated as no right.
                var qr = QueryHelper.NewQuery<AccessGroup>(string.Format("id:({0})", opt));
                if (!qr.valid)
                {
                    return false;
                }
                // Picks the first group with ELSAssigned above 0.
                var group = _dbProvider.Select<AccessGroup>(qr.filter).FirstOrDefault(g => g.ELSAssigned > 0);
                if (group != null)
                {
                    if (group.ELSAssigned > 0)
                    {
                        return true;
                    }
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Reads the settings named in the query and fills the system flags, then copies the
        /// operator's view rights from ServerInfo. An invalid query returns true with retSettings
        /// null.
        /// </summary>
        public bool GetRaSettings(out WSettings retSettings)
        {
            retSettings = null;
            try
            {
                // Each name listed here is loaded, but only the four handled in the loop below are
                // read.
                string opt = "Name:('ELSDebActive','ELSDebCamping','AgEntryPhone','BookingsCardType', 'bLongCardIdCount')";
                var qr = QueryHelper.NewQuery<RaSetting>(opt);
                if (!qr.valid)
                {
                    return true;
                }
                var rasettings = _dbProvider.Select<VRaSetting>(qr.filter).ToList();
                if (rasettings == null)
                {
                    // it is OK
                    return true;
                }
                retSettings = new WSettings();
                retSettings.SystemSettings = new WSystemSettings();
                foreach (VRaSetting setting in rasettings)
                {
                    // Names are compared case-insensitively by lower-casing the stored name.
                    string name = setting.Name.ToLower();
                    if (name.Equals("elsdebactive"))
                    {
                        // These flags are true only for the exact value "1".
                        retSettings.SystemSettings.ELSDebActive = setting.Setting.Equals("1") ? true : false;
                    }
                    else if (name == "elsdebcamping")
                    {
                        retSettings.SystemSettings.ELSDebCamping = setting.Setting.Equals("1") ? true : false;
                    }
                    else if (name == "agentryphone")
                    {
                        retSettings.SystemSettings.AgEntryPhone = setting.Setting.Equals("1") ? true : false;
                    }
                    else if (name == "blongcardidcount")
                    {
                        // LongCardActive is the other way round: any value but "0" turns it on. A
                        // setting that is not stored leaves the WSystemSettings default.
                        retSettings.SystemSettings.LongCardActive = setting.Setting.Equals("0") ? false : true;
                    }
                }
                // Operator rights are filled only when the settings query ran.
                retSettings.OperatorSettings = new WOperatorSettings();
                retSettings.OperatorSettings.CanSeeBookings = ServerInfo.CanSeeBookings;
                retSettings.OperatorSettings.CanSeeMessages = ServerInfo.CanSeeMessages;
                retSettings.OperatorSettings.CanSeeUsers = ServerInfo.CanSeeUsers;
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
                retSettings = null;
            }
            return true;
        }

        #endregion
        #region Camping

        /// <summary>
        /// Reads the ELSDebCamping setting into active: 1 when it is "1", 0 when the settings query
        /// ran but the value is anything else or missing, and -1 when the query could not be built
        /// or a non-token error occurred.
        /// </summary>
        public bool GetELSDebCamping(out int active)
        {
            active = -1;
            try
            {
                string opt = "Name:('ELSDebCamping','BookingsCardType')";
                var qr = QueryHelper.NewQuery<RaSetting>(opt);
                if (!qr.valid)
                {
                    // not exists
                    return true;
                }
                var rasettings = _dbProvider.Select<VRaSetting>(qr.filter).ToList();
                if (rasettings == null)
                {
                    // not exists
                    return true;
                }
                // Once the query has run, a missing setting reads as 0 rather than -1.
                active = 0;
                foreach (VRaSetting setting in rasettings)
                {
                    if (setting.Name.ToLower() == "elsdebcamping")
                    {
                        active = (setting.Setting.Equals("1") ? 1 : 0);
                    }
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
                active = -1;
            }
            return true;
        }

        /// <summary>
        /// Removes every DEB transaction and then every DEB period linked to the user through
        /// FkUser, stopping at the first failure with its error code. Empty sets are skipped
        /// without a delete call.
        /// </summary>
        public ErrorHelper.errorcode DeleteCampingPeriods(int userId)
        {
            string opt = String.Format("FkUser:'{0}'", userId.ToString());
            var qr = QueryHelper.NewQuery<DEBTransaction>(opt);
            if (!qr.valid)
            {
                return ErrorHelper.errorcode.InputInvalid;
            }
            ICollection<DEBTransaction> transactions;
            if (!this.ReadMany<DEBTransaction>(qr, out transactions))
            {
                return ErrorHelper.errorcode.AccessTokenInvalid;
            }
            if (transactions == null)
            {
                return ErrorHelper.errorcode.DbError;
            }
            // Transactions are removed before periods; transactions refer to periods through
            // FkPeriod (see GetDebitTransactions).
            if (transactions.Count() > 0)
            {
                int aff;
                if (!this.DeleteMany<DEBTransaction>(transactions, out aff))
                {
                    return ErrorHelper.errorcode.AccessTokenInvalid;
                }
                // A delete that reports no affected rows for a non-empty set counts as a database
                // error.
                if (aff == 0)
                {
                    return ErrorHelper.errorcode.DbError;
                }
            }

            // The same FkUser query string is reused for periods, since both tables key the user
            // in the same column.
            var qr1 = QueryHelper.NewQuery<DEBPeriod>(opt);
            if (!qr1.valid)
            {
                return ErrorHelper.errorcode.InputInvalid;
            }
            ICollection<DEBPeriod> periods;
            if (!this.ReadMany<DEBPeriod>(qr1, out periods))
            {
                return ErrorHelper.errorcode.AccessTokenInvalid;
            }
            if (periods == null)
            {
                return ErrorHelper.errorcode.DbError;
            }
            if (periods.Count() > 0)
            {
                int aff;
                if (!this.DeleteMany<DEBPeriod>(periods, out aff))
                {
                    return ErrorHelper.errorcode.AccessTokenInvalid;
                }
                if (aff == 0)
                {
                    return ErrorHelper.errorcode.DbError;
                }
            }
            return ErrorHelper.errorcode.Ok;
        }

        /// <summary>
        /// Returns true when the user's FkDEBPriceList is anything other than 0, including null. A
        /// token failure, a user that cannot be found or a value of 0 gives false. Examples: null
        /// gives true, 0 gives false, 5 gives true.
        /// </summary>
        public bool HasDebit(int userId)
        {
            User user = null;
            try
            {
                user = _dbProvider.SelectOne<User>("Id == " + userId);
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            if (user != null)
            {
                int? debitId = user.FkDEBPriceList;
                // With a nullable int, null != 0 is true, so a user without a price list also
                // returns here.
                if (debitId != 0)
                {
                    return true;
                }
                // Reached only when the value equals 0, so this always returns false.
                return !debitId.HasValue;
            }
            return false;
        }

        /// <summary>
        /// Lists the user's periods whose State is below 3. The result is the provider's
        /// enumerable, so it may be evaluated only when the caller reads it.
        /// </summary>
        public bool GetCampingDebitPeriods(int userId, out IEnumerable<DEBPeriod> campingDebPeriods)
        {
            campingDebPeriods = null;
            try
            {
                // Any error lands in the catch around this call; an enumerable evaluated later
                // could still fail outside it.
                campingDebPeriods = _dbProvider.Select<DEBPeriod>("FkUser == " + userId + " And State < 3");
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        public bool GetDebitPeriod(int periodId, out DEBPeriod period)
        {
            period = null;
            try
            {
                // period stays null when no period has this id.
                period = _dbProvider.Select<DEBPeriod>("Id == " + periodId).FirstOrDefault();
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// In camping mode, lists the user's periods with State from 1 to 3. Otherwise, lists
        /// periods of every user with State above 0, and userId is not used.
        /// </summary>
        public bool GetDebitPeriods(int userId, bool isCamping, out IEnumerable<DEBPeriod> debPeriods)
        {
            debPeriods = null;
            try
            {
                if (isCamping)
                {
                    debPeriods = _dbProvider.Select<DEBPeriod>("FkUser == " + userId + " And State < 4 And State > 0");
                }
                else
                {
                    // The non-camping query has no user term.
                    debPeriods = _dbProvider.Select<DEBPeriod>("State > 0");
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Lists the user's transactions for one period, newest first by TransactionTime.
        /// </summary>
        public bool GetDebitTransactions(int userId, int periodId, out IEnumerable<VElsDebTransaction> transactions)
        {
            transactions = null;
            try
            {
                string opt = "FkPeriod == " + periodId + " And FkUser == " + userId;
                transactions = _dbProvider.Select<VElsDebTransaction>(opt, null, -1, -1, "TransactionTime DESC");
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// result is true when the provider's check-in call returns a positive value; zero or
        /// negative leaves it false.
        /// </summary>
        public bool CampingCheckIn(int userId, string startTime, out bool result)
        {
            result = false;
            try
            {
                if (_webProvider.CampingCheckIn(userId, startTime) > 0)
                {
                    result = true;
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Asks the web provider to check out a period and, when the call returns 0, waits up to
        /// about 10 seconds for async event 30 to learn whether it worked. A non-zero return ends
        /// the method at once with result false.
        /// </summary>
        public bool CampingCheckOut(int periodId, string endTime, out bool result)
        {
            result = false;
            try
            {
                // The subscription is made before the call so events raised by the checkout are
                // among those GetAsyncEvents returns; the finally block removes it on every path,
                // early returns included.
                _webProvider.SubscribeToAsyncEvents();
                int id = _webProvider.CampingCheckOut(periodId, endTime);
                // A non-zero id returns true with result still false, and no wait is started.
                if(0 != id)
                {
                    return true;
                }

                // create a thread to wait for the answer
                ManualResetEvent ev = new ManualResetEvent(false);
                WaitStatus ws = new WaitStatus();
                // The runner polls for event id 30 with a 10000 ms budget and reports through the
                // shared WaitStatus.
                new Thread(new WaitRunner(ev, _webProvider, 10000, 30, ws).Run).Start();
                // Blocks the calling thread, with no timeout of its own, until the runner signals;
                // the runner sets the event on every exit from its loop.
                ev.WaitOne();
                // True only when the awaited event arrived with Error 0; a timeout or an error
                // event leaves it false.
                result = ws.status;
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            finally
            {
                _webProvider.UnsubscribeToAsyncEvents();
            }
            return true;
        }

        /// <summary>
        /// result is true only when the provider's delete call returns 0, the opposite convention
        /// from CampingCheckIn.
        /// </summary>
        public bool CampingDelete(int periodId, out bool result)
        {
            result = false;
            try
            {
                if (0 == _webProvider.CampingDelete(periodId))
                {
                    result = true;
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Books an amount to the user's camping balance with a note cut to at most 50 characters.
        /// result is true only when the provider returns 0.
        /// </summary>
        public bool CampingLoadBalance(int userId, string time, string text, double amount, out bool result)
        {
            result = false;
            try
            {
                string txt = text;
                // Only texts of 50 characters or more are cut, to their first 50. A 60-character
                // text becomes 50 characters, a 50-character one is unchanged by Substring(0, 50),
                // and a 49-character one is passed as is.
                if(txt.Length > 49)
                {
                    txt = text.Substring(0, 50);
                }
                if (0 == _webProvider.CampingLoadBalance(userId, time, txt, amount))
                {
                    result = true;
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same text limit and success rule as CampingLoadBalance, but calls the provider's
        /// CampingCreateTransaction.
        /// </summary>
        public bool CampingCreateTransaction(int userId, string time, string text, double amount, out bool result)
        {
            result = false;
            try
            {
                string txt = text;
                if (txt.Length > 49)
                {
                    txt = text.Substring(0, 50);
                }
                if (0 == _webProvider.CampingCreateTransaction(userId, time, txt, amount))
                {
                    result = true;
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
        #region Messages

        /// <summary>
        /// Deletes every message relation that links the user as a member; finding none is Ok.
        /// </summary>
        public ErrorHelper.errorcode DeleteMessageRelations(int userId)
        {
            string opt = String.Format("FkRelation:'{0}';RelationType:'1'", userId.ToString()); // 1 = _ERelationType.Member 
            var qr = QueryHelper.NewQuery<MessageRelation>(opt);
            if (!qr.valid)
            {
                return ErrorHelper.errorcode.QueryStringInvalid;
            }
            ICollection<MessageRelation> list;
            if (!this.ReadMany<MessageRelation>(qr, out list))
            {
                return ErrorHelper.errorcode.AccessTokenInvalid;
            }
            if (list == null)
            {
                return ErrorHelper.errorcode.DbError;
            }
            if (list.Count() > 0)
            {
                int aff;
                if (!this.DeleteMany<MessageRelation>(list, out aff))
                {
                    return ErrorHelper.errorcode.AccessTokenInvalid;
                }
                // A delete of a non-empty list that reports no affected rows counts as a database
                // error.
                if (aff < 1)
                {
                    return ErrorHelper.errorcode.DbError;
                }
            }
            return ErrorHelper.errorcode.Ok;
        }

        /// <summary>
        /// Works like SearchCardUsers: the web provider returns one page of InfoMessage ids and the
        /// full count, and each id is then loaded with the caller's include list. The rows are
        /// returned as they are, without conversion.
        /// </summary>
        public bool SearchMessageUnit(QueryHelper opt, out ICollection<InfoMessage> retObj, out long totalCount)
        {
            retObj = new List<InfoMessage>();
            totalCount = 0;
            try
            {
                string filter = opt.filter;
                if (string.IsNullOrEmpty(filter))
                {
                    filter = "";
                }
                else
                {
                    // Pseudo-condition ispanel=1 or ispanel=0 becomes a [Type] IN test on a fixed
                    // list of type codes, or its negation; ispanel=1 takes precedence.
                    if (filter.Contains("ispanel=1"))
                    {
                        filter = filter.Replace("ispanel=1", "[Type] in('117','118','134','136')");
                    }
                    else if (filter.Contains("ispanel=0"))
                    {
                        filter = filter.Replace("ispanel=0", "NOT [Type] in('117','118','134','136')");
                    }
                    // showweb=0 is rewritten so a NULL ShowWeb also matches; other showweb values
                    // pass through unchanged.
                    if (filter.Contains("showweb=0"))
                    {
                        filter = filter.Replace("showweb=0", "isnull(ShowWeb, 0) = 0");
                    }
                    filter = " and " + filter;
                }
                var qr = _webProvider.ElsWebAdmin_SearchMessageUnit(filter, opt.offset, opt.limit);
                totalCount = qr.TotalCount;
                if (((IList)qr.Data).Count > 0)
                {
                    List<int> ids = ((IList)qr.Data).Cast<int>().ToList();
                    foreach (var id in ids)
                    {
                        // One query per id, so a large page means many round trips.
                        var data = _dbProvider.SelectOne<InfoMessage>("Id==" + id.ToString(), opt.include);
                        if (data != null)
                        {
                            retObj.Add(data);
                        }
                    }
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
                retObj = null;
            }
            return true;
        }
        #endregion
        #region Bookings

        /// <summary>
        /// Removes the user's bookings. Unsent bookings are deleted, already-sent ones are marked
        /// deleted-not-sent, and then the units of the marked bookings are sent via SyncBookings.
        /// Any failure returns at once, and changes made for earlier bookings stay in place.
        /// </summary>
        public ErrorHelper.errorcode DeleteUserBookings(int userId)
        {
            string opt = String.Format("PkUserNumber:'{0}'", userId.ToString());
            var qr = QueryHelper.NewQuery<VElsBooking>(opt);
            if (!qr.valid)
            {
                return ErrorHelper.errorcode.InputInvalid;
            }
            ICollection<VElsBooking> bookings;
            if (!this.ReadMany<VElsBooking>(qr, out bookings))
            {
                return ErrorHelper.errorcode.AccessTokenInvalid;
            }
            // With no bookings the method returns before the sync call.
            if (bookings.Count() < 1)
            {
                return ErrorHelper.errorcode.Ok;
            }
            ZBookArea memBook = null;
            string sBookings = "";
            foreach (VElsBooking vb in bookings)
            {
                // The booking view's Id is used to load the ZBookArea row that is changed or
                // deleted.
                opt = string.Format("Id:'{0}'", vb.Id.ToString());
                qr = QueryHelper.NewQuery<ZBookArea>(opt);
                if (!qr.valid)
                {
                    return ErrorHelper.errorcode.InputInvalid;
                }
                if (!this.ReadOne<ZBookArea>(qr, out memBook))
                {
                    return ErrorHelper.errorcode.AccessTokenInvalid;
                }
                if (memBook == null)
                {
                    return ErrorHelper.errorcode.DbError;
                }
                int aff;
                // Bookings in any other state are left untouched and add no unit to the sync list.
                if (vb.State == M5Bookning.RA_ZBOOKAREA_STATE_NOT_SENT)
                {
                    if (!this.DeleteOne<ZBookArea>(memBook, out aff))
                    {
                        return ErrorHelper.errorcode.AccessTokenInvalid;
                    }
                    if (aff != 1)
                    {
                        return ErrorHelper.errorcode.DbError;
                    }
                }
                else if (vb.State == M5Bookning.RA_ZBOOKAREA_STATE_SENT)
                {
                    // Sent bookings are only marked, not removed, so the change can be sent out
                    // later.
                    memBook.State = M5Bookning.RA_ZBOOKAREA_STATE_DELETED_NOT_SENT;
                    if (!this.Save<ZBookArea>(memBook, out aff))
                    {
                        return ErrorHelper.errorcode.AccessTokenInvalid;
                    }
                    if (aff != 1)
                    {
                        return ErrorHelper.errorcode.DbError;
                    }
                    // Each unit is listed once, joined by ¤. For example units 5, 5 and 8 give
                    // "5¤8".
                    if (!sBookings.Split('¤').Contains(memBook.FkUnit.ToString()))
                    {
                        if (sBookings.Length > 0)
                        {
                            sBookings += "¤";
                        }
                        sBookings += memBook.FkUnit.ToString();
                    }
                }
            }
            bool success;
            // Called even when no sent bookings were marked, in which case the unit list is the
            // empty string.
            if (!this.SyncBookings(sBookings, out success))
            {
                return ErrorHelper.errorcode.AccessTokenInvalid;
            }
            if (!success)
            {
                return ErrorHelper.errorcode.DbError;
            }
            return ErrorHelper.errorcode.Ok;
        }

        /// <summary>
        /// success is true when the provider returns 0 or more; a negative code is logged with the
        /// user id and leaves success false.
        /// </summary>
        public bool AddExtraBooking(int userId, out bool success)
        {
            success = false;
            try
            {
                int res = _webProvider.AddExtraBooking(userId);
                if (res < 0)
                {
                    _tLogger.Error("AddExtraBooking failed, userId: " + userId.ToString() + ", retcode: " + res.ToString());
                }
                else
                {
                    success = true;
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the ¤-joined unit list to the provider. Only a return code of 0 counts as success;
        /// other codes are logged with the list.
        /// </summary>
        public bool SyncBookings(string units, out bool success)
        {
            success = false;
            try
            {
                int res = _webProvider.SendPreBookings(units);
                if(res == 0) {
                    success = true;
                }
                else
                {
                    _tLogger.Error("SendPreBookings failed, units: " + units + ", retcode: " + res.ToString());
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        #region Cards

        /// <summary>
        /// Makes sure that at most one of the member's panel cards (not Type 4, HasPanel 1) shows
        /// registration info. Only the first card in the returned order can be left with
        /// BlockRegInfo 0, and every other card at 0 is set to 1. Cards are saved only when
        /// something changed.
        /// </summary>
        public ErrorHelper.errorcode FixUserCardsPortRegister(int userId, bool? showRegister = null)
        {
            try
            {
                // Only cards of this member with a panel, excluding Type 4, take part.
                string opt = String.Format("FkUserNumber:'{0}';Type!:'4';HasPanel:'1'", userId.ToString());
                var qr = QueryHelper.NewQuery<VElsCard>(opt);
                if (!qr.valid)
                {
                    return ErrorHelper.errorcode.QueryStringInvalid;
                }
                ICollection<VElsCard> memcards;
                if (!this.ReadMany<VElsCard>(qr, out memcards))
                {
                    return ErrorHelper.errorcode.AccessTokenInvalid;
                }
                if (memcards == null)
                {
                    return ErrorHelper.errorcode.DbError;
                }
                // A member without such cards is reported as ObjectNotExists rather than Ok.
                if (memcards.Count == 0)
                {
                    return ErrorHelper.errorcode.ObjectNotExists;
                }
                // find the first card withoud blockreginfo
                bool regSet = false;
                // Without an explicit choice, registration info stays on if any card currently has
                // it on.
                if (!showRegister.HasValue)
                {
                    foreach (VElsCard vCard in memcards)
                    {
                        if (0 == vCard.BlockRegInfo)
                        {
                            regSet = true;
                            break;
                        }
                    }
                }
                else
                {
                    // An explicit true or false overrides the current state of the cards.
                    regSet = showRegister.Value;
                }

                // set the next registration card
                // and reset all other blockioubuts
                bool wasChanged = false;
                bool first = true;
                // Example with showRegister null and BlockRegInfo values [1, 0, 1]: regSet is
                // true, the first card becomes 0 and the second becomes 1, giving [0, 1, 1].
                foreach (VElsCard vCard in memcards)
                {
                    if (first)
                    {
                        // The first card is changed only when its shown state differs from regSet;
                        // it gets 0 to show and 1 to block.
                        if ((vCard.BlockRegInfo == 0) != regSet)
                        {
                            vCard.BlockRegInfo = regSet == true ? 0 : 1;
                            wasChanged = true;
                        }
                        first = false;
                    }
                    else
                    {
                        // Later cards are blocked only if they were at 0; any other non-zero value
                        // is left as it is.
                        if (vCard.BlockRegInfo == 0)
                        {
                            vCard.BlockRegInfo = 1;
                            wasChanged = true;
                        }
                    }
                }
                if (wasChanged)
                {
                    // The changed view rows are converted to Card entities so they can be saved
                    // through SaveMany.
                    ICollection<Card> mcards = WebConverter.ToCard(memcards);
                    int ret;
                    if (!this.SaveMany<Card>(mcards, out ret, true))
                    {
                        return ErrorHelper.errorcode.AccessTokenInvalid;
                    }
                    // A save that reports no affected rows counts as a database error.
                    if (ret < 1)
                    {
                        return ErrorHelper.errorcode.DbError;
                    }
                }
            }
            catch (ApplicationException e)
            {
                _tLogger.Error(e);
                if (e.Message.Contains(TokenFail))
                {
                    // A token failure is mapped to AccessTokenInvalid; other ApplicationExceptions
                    // are only logged, and the method then returns Ok.
                    return ErrorHelper.errorcode.AccessTokenInvalid;
                }
            }

            return ErrorHelper.errorcode.Ok;
        }
        #endregion
    }
}
