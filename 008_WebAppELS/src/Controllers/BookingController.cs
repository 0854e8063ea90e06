/*
 * Serves booking endpoints over ASP.NET Web API: it lists selections with their bookable objects,
 * books and unbooks time slots, and builds per-day slot schedules for one object. Every public
 * action first resolves the access token from the query string and attaches an RaServiceEls
 * session, and all later reads and writes go through that session object. DoBookings and the
 * schedule endpoint share GetScheduleDays, and DoBookings also calls CheckBookingRight,
 * CheckBookingSchedule and CreateBooking in that order for each slot. Write actions record a
 * per-slot BookError in the posted body, call SyncBookings for the affected unit, and return the
 * same body as JSON.
 */
using Newtonsoft.Json.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;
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
    /// Each action builds its own RaServiceEls session from the token, so no state is kept between
    /// requests in this controller.
    /// </summary>
    public class BookingController : ApiController
    {
        //GET /api/booking?accesstoken=<accesstoken>&filter=Name:'<name>'
        [HttpGet]
        public HttpResponseMessage Get()
        {
            // The token is taken from the accesstoken query parameter and checked by LoginHelper
            // before any data access; a null token ends the request.
            NameValueCollection reqQueryNVC = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string tokenStr = reqQueryNVC["accesstoken"];
            Token tokenObj = LoginHelper.GetToken(Request, tokenStr);
            if (tokenObj == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            RaServiceEls servObj = new RaServiceEls();
            // A session that cannot be attached is reported with the same AccessTokenInvalid code
            // as a missing token.
            if (!servObj.AttachSession(tokenObj.id, tokenObj.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
           
            // The first query applies the caller's filter and yields the set of selections that
            // may appear in the result; its rows only serve as a membership list.
            QueryHelper query = QueryHelper.NewQuery<RaEntityFrameworkContext.Fenvatia.Models.Els.VElsSelection>(reqQueryNVC["filter"], null, "SelectionId", null, null);
            if (!query.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            ICollection<RaEntityFrameworkContext.Fenvatia.Models.Els.VElsSelection> selections;
            // A false return from ReadMany is reported as AccessTokenInvalid, while a null
            // collection is reported as ObjectNotExists.
            if (!servObj.ReadMany(query, out selections))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            
            if (selections == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            // Search for booking objects
            QueryHelper query2 = QueryHelper.NewQuery<VElsSelection>("", null, "SelectionId, PkObject", null, null);
            // The second query has an empty filter and takes "SelectionId, PkObject" as its third
            // argument, so it reads every selection row, one row per book object.
            if (!query2.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            ICollection<RaEntityFrameworkContext.Fenvatia.Models.Els.VElsSelection> sbos;
            if (!servObj.ReadMany(query2, out sbos))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            
            if (sbos == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);

            // curSelection starts at 0, so a row whose SelectionId is 0 never opens a group and
            // its book objects are skipped.
            Int32 curSelection = 0;
            ICollection<WSelection> wselections = new List<WSelection>();
            WSelection wselection = null;
            foreach (var sbo in sbos)
            {
                // A new group starts only when SelectionId differs from the previous row, so the
                // loop merges rows only when equal SelectionId values arrive next to each other;
                // interleaved rows would produce the same selection more than once.
                if (curSelection != sbo.SelectionId)
                {
                    curSelection = sbo.SelectionId;
                    wselection = null;
                    bool found = false;
                    // Linear scan of the filtered selections; only selections matched by the
                    // caller's filter get a WSelection, all others leave wselection null.
                    foreach (VElsSelection sel in selections)
                    {
                        if (sel.SelectionId == sbo.SelectionId)
                        {
                            found = true;
                            break;
                        }

                    }
                    if (found)
                    {
                        wselection = new WSelection
                        {
                            SelectionId = sbo.SelectionId,
                            SelectionName = sbo.SelectionName,
                            RaSystem = sbo.RaSystem,
                            Unit = sbo.Unit,
                            Type = sbo.Type,
                            BookObjects = new List<WBookObject>()
                        };
                        wselections.Add(wselection);
                    }
                }
                // Rows of a selection excluded by the filter fall through here with wselection
                // null and are dropped; included rows add one WBookObject each.
                if (wselection != null)
                {
                    WBookObject bookObject = new WBookObject
                    {
                        PkObject =  sbo.PkObject,
                        ObjectName = sbo.ObjectName,
                        FkDEBPriceList = sbo.FkDEBPriceList
                    };
                    wselection.BookObjects.Add(bookObject);
                }
            }

            // Count mirrors the number of grouped selections; for example, 3 rows with SelectionId
            // 5,5,8 where only 5 matches the filter give Count 1 with 2 book objects.
            string json = SerializationHelper.ToJson(new WSelectionRoot
            {
                Count = (wselections != null) ? wselections.Count : 0,
                Selections = wselections
            });

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
        }

        #region bookings
        //POST /api/bookings?accesstoken=<accesstoken>
        [HttpPost]
        [Route("api/bookings")]
        public HttpResponseMessage DoBookings([FromBody] JObject job)
        {
            // The body is checked before the token, so an empty body returns InputInvalid even
            // when the token is also bad.
            if (job == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            NameValueCollection reqQueryNVC = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string tokenStr = reqQueryNVC["accesstoken"];
            Token tokenObj = LoginHelper.GetToken(Request, tokenStr);
            if (tokenObj == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            RaServiceEls servObj = new RaServiceEls();
            if (!servObj.AttachSession(tokenObj.id, tokenObj.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // BookUserId must be present and non-zero; BookObjectId is not checked here and goes
            // straight into the rights query.
            WBookSlotRoot rootin = job.ToObject<WBookSlotRoot>();
            if (rootin == null || rootin.BookUserId == null || rootin.BookUserId == 0 || rootin.BookSlots == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            bool cardGroupOk = true;
            int cardGroupId, unit;
            // CheckBookingRight supplies the card group and unit used for every slot; only
            // AccessTokenInvalid aborts, any other failure is turned into NoAccess on each slot.
            ErrorHelper.errorcode err = CheckBookingRight(servObj, (int)rootin.BookUserId, rootin.BookObjectId, out cardGroupId, out unit);
            if (err != ErrorHelper.errorcode.Ok)
            {
                if (err == ErrorHelper.errorcode.AccessTokenInvalid)
                    return ErrorHelper.GetErrorResponse(err);
                cardGroupOk = false;
            }

            // Check health
            string queryStr = string.Format("Type:'32';Id:'{0}'", unit.ToString());
            // The unit row is looked up with a fixed Type value and the unit from the booking
            // right; when rights failed, unit is still 0 and the lookup still runs, so its ReadOne
            // failure can end the request with DbError.
            QueryHelper query = QueryHelper.NewQuery<RaEntityFrameworkContext.Fenvatia.Models.Unit>(queryStr, null, null, null, null);
            if (!query.valid)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);

            RaEntityFrameworkContext.Fenvatia.Models.Unit objectUnit;
            if (!servObj.ReadOne(query, out objectUnit))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);

            // The unit state check only applies when rights were granted; a missing unit, a null
            // state or any state other than UnitOk rejects the whole request with CentralOffline
            // before any slot is processed.
            if (cardGroupOk && (objectUnit == null || objectUnit.State == null || objectUnit.State != (int)M5UnitState.UnitOk))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.CentralOffline);

            // scheduleRoot and searchDate cache the one-day schedule of the last date read, so
            // consecutive slots on the same date share a single GetScheduleDays call.
            WScheduleRoot scheduleRoot = null;
            string searchDate = "";
            bool aBookingAdded = false;
            // Each slot is handled on its own: every check failure sets that slot's BookError and
            // moves on, so one request can mix booked and rejected slots.
            foreach (var bookSlot in rootin.BookSlots)
            {
                // Set default status to OK
                bookSlot.BookError = (int)BookError.Ok;

                // Check booking right
                if (!cardGroupOk)
                {
                    // Rights are checked once before the loop, so without a right every slot gets
                    // NoAccess and nothing is written.
                    bookSlot.BookError = (int)BookError.NoAccess;
                    continue;
                }

                // Check indata
                if (string.IsNullOrEmpty(bookSlot.BookDate) || bookSlot.SlotIndex == null)
                {
                    bookSlot.BookError = (int)BookError.InvalidInput;
                    continue;
                }

                // Check schedule               
                if (scheduleRoot == null || string.IsNullOrEmpty(searchDate) || !searchDate.Equals(bookSlot.BookDate))
                {
                    // The cache only compares with the previous slot's date; slots dated A, A, B,
                    // A read the schedule three times. On failure scheduleRoot is null, so the
                    // next slot reads again.
                    err = GetScheduleDays(servObj, rootin.BookObjectId, bookSlot.BookDate, bookSlot.BookDate, out scheduleRoot);
                    if (err != ErrorHelper.errorcode.Ok)
                    {
                        bookSlot.BookError = (int)BookError.DbError;
                        continue;
                    }
                    // searchDate is updated only after a successful read, which keeps a failed
                    // date from being treated as cached.
                    searchDate = bookSlot.BookDate;
                }
                // The schedule was read for a single day, so CheckBookingSchedule only needs the
                // first day and looks for a bookable slot with this index.
                err = CheckBookingSchedule(scheduleRoot, (int)bookSlot.SlotIndex);
                if (err != ErrorHelper.errorcode.Ok)
                {
                    bookSlot.BookError = (int)BookError.NotBookable;
                    continue;
                }

                // Create booking
                err = CreateBooking(servObj, unit, (int)rootin.BookUserId, cardGroupId, rootin.BookObjectId, bookSlot.BookDate, (int)bookSlot.SlotIndex);
                // A booking already stored for the same object, date and slot index comes back as
                // ObjectIdExists and becomes BookingExits on the slot; every other failure becomes
                // DbError.
                if (err != ErrorHelper.errorcode.Ok)
                {
                    if (err == ErrorHelper.errorcode.ObjectIdExists)
                        bookSlot.BookError = (int)BookError.BookingExits;
                    else
                        bookSlot.BookError = (int)BookError.DbError;
                    continue;
                }

                aBookingAdded = true;
            }

            // Sync runs once, after the loop, and only if at least one slot was saved; bookings
            // already saved stay saved if the sync then fails and an error response is returned
            // instead of the slot results.
            if (aBookingAdded)
            {
                // Sync bookings with the unit
                bool success;
                string sBookUnit = string.Format("{0}", unit);
                // The unit number is passed to SyncBookings as a string; a false return is
                // reported as AccessTokenInvalid and an unsuccessful sync as DbError.
                if (!servObj.SyncBookings(sBookUnit, out success))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                if (!success)
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            // The response is the posted body with each slot's BookError filled in, so callers
            // read per-slot outcomes from it.
            string json = SerializationHelper.ToJson(rootin);

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
        }

        //POST /api/bookings/delete?accesstoken=<accesstoken>
        [HttpPost]
        [Route("api/bookings/delete")]
        public HttpResponseMessage DeleteBookings([FromBody] JObject job)
        {
            if (job == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            NameValueCollection reqQueryNVC = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string tokenStr = reqQueryNVC["accesstoken"];
            Token tokenObj = LoginHelper.GetToken(Request, tokenStr);
            if (tokenObj == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            RaServiceEls servObj = new RaServiceEls();
            if (!servObj.AttachSession(tokenObj.id, tokenObj.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            // Unlike DoBookings, deletion needs no BookUserId and no booking-right check; only the
            // slot list is required.
            WBookSlotRoot rootin = job.ToObject<WBookSlotRoot>();
            if (rootin == null || rootin.BookSlots == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            // Delete bookings
            int unit = 0;
            ZBookArea book;
            bool aBookingDeleted = false;
            string json;
            // Each slot names a booking by BookId; slots are handled independently and record
            // their own BookError.
            foreach (var bookSlot in rootin.BookSlots)
            {
                // Set default status to OK
                bookSlot.BookError = (int)BookError.Ok;

                // Check if booking exists
                if (bookSlot.BookId == null)
                {
                    bookSlot.BookError = (int)BookError.InvalidInput;
                    continue;
                }
                // The lookup also filters on the posted BookObjectId, so a booking id that belongs
                // to another object is reported as NotExist.
                QueryHelper query = QueryHelper.NewQuery<ZBookArea>(string.Format("Id:'{0}';FkBookObject:'{1}'", ((int)bookSlot.BookId).ToString(), rootin.BookObjectId), null, null, null, null);
                if (!query.valid)
                {
                    bookSlot.BookError = (int)BookError.InvalidInput;
                    continue;
                }

                // A failed read aborts the whole request, leaving earlier slots of this request
                // already deleted or marked.
                if (!servObj.ReadOne(query, out book))
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                if (book == null)
                {
                    bookSlot.BookError = (int)BookError.NotExist;
                    continue;
                }
                // unit comes from the booking row found for this slot; a null FkUnit gives 0,
                // which skips the sync below.
                unit = (book.FkUnit == null) ? 0 : (int) book.FkUnit;

                int affected = 0;
                // A booking still in the NOT_SENT state is removed outright; any other or null
                // state is instead marked DELETED_NOT_SENT so a later sync can carry the deletion.
                if (book.State != null && book.State == M5Bookning.RA_ZBOOKAREA_STATE_NOT_SENT)
                {
                    if (!servObj.DeleteOne(book, out affected))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                    if (affected != 1)
                    {
                        bookSlot.BookError = (int)BookError.DbError;
                        continue;
                    }
                }
                else
                {
                    // The row is kept and only its state changes; when the update does not affect
                    // exactly one row the slot gets InvalidInput.
                    book.State = M5Bookning.RA_ZBOOKAREA_STATE_DELETED_NOT_SENT;
                    if (!servObj.UpdateOne(book, out affected))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                    if (affected != 1)
                    {
                        bookSlot.BookError = (int)BookError.InvalidInput;
                        continue;
                    }
                }

                aBookingDeleted = true;

                // Sync runs inside the loop, once per deleted or marked booking, using that
                // booking's own unit, so slots on different units each sync their unit.
                if (aBookingDeleted && unit != 0)
                {
                    // Sync bookings with the unit
                    bool success;
                    string sBookUnit = string.Format("{0}", unit);
                    if (!servObj.SyncBookings(sBookUnit, out success))
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                    if (!success)
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                }
            }

            // As in DoBookings, the posted body is echoed back with each slot's BookError.
            json = SerializationHelper.ToJson(rootin);
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
        }
        #endregion
        #region Internal

        /// <summary>
        /// Finds the caller's active booking right for one object and returns its card group and
        /// unit through the out parameters, which stay 0 on every failure path.
        /// </summary>
        private ErrorHelper.errorcode CheckBookingRight(RaServiceEls servObj, Int32 userId, Int32 bookObjectId, out Int32 cardGroupId, out Int32 unit)
        {
            cardGroupId = 0;
            unit = 0;
            // The right must match user, object and ElsAssigned '1'; ReadOne returns at most one
            // row, so the first matching card group is the one used.
            QueryHelper query = QueryHelper.NewQuery<VElsBookingRight>(string.Format("PkUserNumber:'{0}';PkObject:'{1}';ElsAssigned:'1'", userId.ToString(), bookObjectId.ToString()), null, null, null, null);
            if (!query.valid)
                return ErrorHelper.errorcode.QueryStringInvalid;

            VElsBookingRight curCardGroup;
            if (!servObj.ReadOne(query, out curCardGroup))
                return ErrorHelper.errorcode.AccessTokenInvalid;

            if (curCardGroup == null)
                return ErrorHelper.errorcode.ObjectNotExists;

            // StartDate and EndDate only bound the right when IsDateValid accepts them; a system
            // date earlier than StartDate rejects the right as ObjectNotExists.
            if (PatchHelper.IsDateValid(curCardGroup.StartDate) && PatchHelper.GetSystemDate().CompareTo(curCardGroup.StartDate) == -1)
                return ErrorHelper.errorcode.ObjectNotExists;
            // A system date later than EndDate also gives ObjectNotExists, so expired and
            // not-yet-started rights look the same to DoBookings.
            if (PatchHelper.IsDateValid(curCardGroup.EndDate) && PatchHelper.GetSystemDate().CompareTo(curCardGroup.EndDate) == 1)
                return ErrorHelper.errorcode.ObjectNotExists;

            // Only on success are the card group and unit copied out for CreateBooking and the
            // unit check.
            cardGroupId = curCardGroup.PkCardGroup;
            unit = curCardGroup.Unit;
            return ErrorHelper.errorcode.Ok;
        }

        /// <summary>
        /// Decides whether a slot index can be booked on the first day of the schedule; DoBookings
        /// always builds a one-day schedule, so the first day is the requested date.
        /// </summary>
        private ErrorHelper.errorcode CheckBookingSchedule(WScheduleRoot schedule, int slotIndex)
        {
            if (schedule.ScheduleDays.Count == 0)
                return ErrorHelper.errorcode.ObjectNotExists;

            // First() is safe from an empty list here because the count was checked just above; a
            // null day gives OtherError.
            WScheduleDay day = schedule.ScheduleDays.First();
            if (day == null)
                return ErrorHelper.errorcode.OtherError;

            bool found = false;
            foreach (WScheduleSlot wss in day.ScheduleSlots)
            {
                // The slot must exist in the day's schedule and be bookable; an index that exists
                // but is not bookable is rejected the same way as an unknown index.
                if (wss.SlotIndex == slotIndex && wss.Bookable)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
                return ErrorHelper.errorcode.ObjectNotExists;

            return ErrorHelper.errorcode.Ok;
        }

        /// <summary>
        /// Writes one new booking row for object, date and slot, refusing when a row for the same
        /// triple already exists.
        /// </summary>
        private ErrorHelper.errorcode CreateBooking(RaServiceEls servObj, int unit, Int32 userId, Int32 cardGroupId, Int32 bookObjectId, string bookDate, Int32 slotIndex)
        {
            // Pass holds the slot index, so the duplicate check is per object, date and slot and
            // ignores user and card group.
            QueryHelper query = QueryHelper.NewQuery<ZBookArea>(string.Format("FkBookObject:'{0}';BookDate:'{1}';Pass:'{2}'", bookObjectId.ToString(), bookDate, slotIndex.ToString()),null,null,null,null);
            if (!query.valid)
                return ErrorHelper.errorcode.QueryStringInvalid;

            ZBookArea book;
            if (!servObj.ReadOne(query, out book))
                return ErrorHelper.errorcode.AccessTokenInvalid;
            if (book != null)
                return ErrorHelper.errorcode.ObjectIdExists;

            // Book date is stored as the string from the request, in the same form used for the
            // duplicate query.
            book = new ZBookArea();
            book.FkUnit = unit;
            book.FkBookObject = bookObjectId;
            book.FkCardGroup = cardGroupId;
            book.BookDate = bookDate;
            book.Pass = slotIndex;
            book.Bits = 0;
            // New rows start in NOT_SENT, which DeleteBookings treats as removable without telling
            // the unit.
            book.State = M5Bookning.RA_ZBOOKAREA_STATE_NOT_SENT;
            
            int affected;
            // Save must affect exactly one row; zero or more than one affected rows are reported
            // as DbError.
            if (!servObj.Save(book, out affected))
                return ErrorHelper.errorcode.AccessTokenInvalid;
            if (affected != 1)
                return ErrorHelper.errorcode.DbError;

            return ErrorHelper.errorcode.Ok;
        }

        /// <summary>
        /// Builds a schedule for one book object from startDate to endDate inclusive: one
        /// WScheduleDay per date, each with its slots and current bookings.
        /// </summary>
        private ErrorHelper.errorcode GetScheduleDays(RaServiceEls servObj, Int32 oid, string startDate, string endDate, out WScheduleRoot scheduleRoot)
        {
            scheduleRoot = null;
            // Both dates must parse through PatchHelper.GetDateTime, otherwise the result is
            // InputInvalid and scheduleRoot stays null.
            DateTime? sDate = PatchHelper.GetDateTime(startDate);
            if (sDate == null)
                return ErrorHelper.errorcode.InputInvalid;

            DateTime? eDate = PatchHelper.GetDateTime(endDate);
            if (eDate == null)
                return ErrorHelper.errorcode.InputInvalid;

            // The range may span 0 to 90 days, giving 1 to 91 schedule days; an end before the
            // start is rejected.
            TimeSpan span = (DateTime) eDate - (DateTime) sDate;
            if (span.TotalDays < 0 || span.TotalDays > 90)
                return ErrorHelper.errorcode.InputInvalid;


            // The book object's selection row supplies the selection, system and unit used by all
            // later queries.
            QueryHelper query = QueryHelper.NewQuery<VElsSelection>(string.Format("PkObject:'{0}'", oid.ToString()), null, null, null, null);
            if (!query.valid)
                return ErrorHelper.errorcode.InputInvalid;

            VElsSelection bo;
            if (!servObj.ReadOne(query, out bo))
                return ErrorHelper.errorcode.AccessTokenInvalid;
            if (bo == null)
                return ErrorHelper.errorcode.ObjectNotExists;

            // selectionId picks the slot schedules, raSystem the calendar dates and bookings, and
            // unit is only copied into the result.
            int selectionId = bo.SelectionId;
            int raSystem = bo.RaSystem;
            int unit = bo.Unit;

            // Calendar rows for the system mark dates with a special DayNumber; all of them are
            // read once and searched per day.
            QueryHelper query2 = QueryHelper.NewQuery<VElsDate>(string.Format("RaSystem:'{0}'", raSystem.ToString()), null, null, null, null);
            if (!query2.valid)
                return ErrorHelper.errorcode.OtherError;           

            ICollection<RaEntityFrameworkContext.Fenvatia.Models.Els.VElsDate> dates;
            if (!servObj.ReadMany(query2, out dates))
                return ErrorHelper.errorcode.AccessTokenInvalid;
            if (dates == null)
                return ErrorHelper.errorcode.DbError;

            // All schedule rows of the selection are read once; each row is one slot for a given
            // DayNumber and extra flag.
            QueryHelper query3 = QueryHelper.NewQuery<VElsBookingSchedule>(string.Format("PkSelection:'{0}'", selectionId.ToString()), null, "Id", null, null);
            if (!query3.valid)
                return ErrorHelper.errorcode.OtherError;

            ICollection<RaEntityFrameworkContext.Fenvatia.Models.Els.VElsBookingSchedule> schedules;
            if (!servObj.ReadMany(query3, out schedules))
                return ErrorHelper.errorcode.AccessTokenInvalid;
            if (schedules == null)
                return ErrorHelper.errorcode.DbError;

            // scheduleRoot is only assigned after all shared reads succeed, so callers never see a
            // partly initialised root from those steps.
            scheduleRoot = new WScheduleRoot();
            scheduleRoot.StartDate = startDate;
            scheduleRoot.EndDate = endDate;
            scheduleRoot.SelectionId = selectionId;
            scheduleRoot.BookObjectId = oid;
            scheduleRoot.ObjectName = bo.ObjectName;
            scheduleRoot.Unit = unit;
            scheduleRoot.ScheduleDays = new List<WScheduleDay>();

            // Days are counted from whole TotalDays; start and end two days apart give n = 3, one
            // entry per date including both ends.
            int n = (int)span.TotalDays + 1;
            for (int i = 0; i < n; i++)
            {
                DateTime dt = (DateTime)sDate;
                dt = dt.AddDays(i);
                string searchDay = string.Format("{0:yyyyMMdd}", dt);
                // DayOfWeek has Sunday as 0, so it is remapped to 7, giving Monday 1 through
                // Sunday 7 to match schedule DayNumber values.
                int dayOfWeek = (int)dt.DayOfWeek;
                if (dayOfWeek == 0)
                    dayOfWeek = 7;

                int dayNumber = 0; //used to find special day            
                // searchDay is yyyyMMdd and must equal CalendarDate exactly; the first matching
                // calendar row sets dayNumber, otherwise it stays 0.
                foreach (VElsDate mdate in dates)
                {
                    if (mdate.CalendarDate.Equals(searchDay))
                    {
                        dayNumber = mdate.DayNumber;
                        break;
                    }
                }

                //Check if the extra schedule applies
                bool useExtraSchedule = false;
                // Only the first extra-schedule row with a parseable ExtraDate decides: a day
                // before that date uses the normal schedule, that date or later uses the extra
                // one.
                foreach(VElsBookingSchedule vbs in schedules)
                {
                    if (vbs.ExtraSchedule == 1)
                    {
                        DateTime? exDate = PatchHelper.GetDateTime(vbs.ExtraDate);
                        if (exDate != null)
                        {
                            // Days counts whole days, so a day one full day before ExtraDate gives
                            // -1 and stays on the normal schedule, while the same day gives 0 and
                            // switches.
                            if (((TimeSpan)(dt - exDate)).Days < 0)
                                break;
                            useExtraSchedule = true;
                            break;
                        }
                    }
                }


                // Find original or special schedule day
                List<VElsBookingSchedule> bsOptions = new List<VElsBookingSchedule>();
                // Special-day rows are tried first; they must match both the calendar DayNumber
                // and the chosen extra or normal schedule, with any non-zero ExtraSchedule counted
                // as extra.
                if (dayNumber > 0)
                {
                    foreach (VElsBookingSchedule bs in schedules)
                    {
                        if (((bs.ExtraSchedule == 0) ? 0 : 1) == ((useExtraSchedule) ? 1 : 0))
                            if (bs.DayNumber == dayNumber)
                                bsOptions.Add(bs);
                    }
                }
                // When there is no special day or no rows for it, rows for the weekday number are
                // used instead; if those are missing too, the day has no slots.
                if (bsOptions.Count == 0)
                {
                    foreach (VElsBookingSchedule bs in schedules)
                    {
                        if (((bs.ExtraSchedule == 0) ? 0 : 1) == ((useExtraSchedule) ? 1 : 0))
                            if (dayOfWeek == bs.DayNumber)
                                bsOptions.Add(bs);
                    }
                }

                // Get all current bookings
                QueryHelper query4 = QueryHelper.NewQuery<VElsBooking>(string.Format("RaSystem:'{0}';BookDate:'{1}';PkObject:'{2}'", raSystem.ToString(), searchDay, oid.ToString()), null, "SlotIndex", null, null);
                // Bookings are read once per day, so a 91-day range makes 91 booking queries.
                if (!query4.valid)
                    return ErrorHelper.errorcode.OtherError;

                ICollection<VElsBooking> books;
                if (!servObj.ReadMany(query4, out books))
                    return ErrorHelper.errorcode.AccessTokenInvalid;
                if (books == null)
                    return ErrorHelper.errorcode.DbError;

                List<WScheduleSlot> slots = new List<WScheduleSlot>();
                foreach (VElsBookingSchedule vbs in bsOptions)
                {
                    // Search for bookinginfo
                    Int32? bookid = null, bookUserId = null, bookCardGroupId = null, bookType = null;
                    string firstName = null, lastName = null;
                    Int32? status = null;
                    // The first booking with a matching slot index fills the slot; a slot without
                    // one keeps null booking fields and a null status.
                    if (books.Count > 0)
                        foreach (VElsBooking b in books)
                            if (b.SlotIndex == vbs.SlotIndex)
                            {
                                bookid = b.Id;
                                bookUserId = b.PkUserNumber;
                                bookCardGroupId = b.FkCardGroup;
                                firstName = b.FirstName;
                                lastName = b.LastName;
                                bookType = b.Type;
                                // Status is derived from the booking's state and bits by
                                // M5Bookning.GetBookingStatus.
                                status = M5Bookning.GetBookingStatus(b.State, b.Bits);                            
                                break;
                            }

                    // Times are two-digit hour plus two-digit minute, so StartHour 8 and StartMin
                    // 5 give 0805.
                    string startTime = vbs.StartHour.ToString().PadLeft(2, '0') + vbs.StartMin.ToString().PadLeft(2, '0');
                    string endTime = vbs.EndHour.ToString().PadLeft(2, '0') + vbs.EndMin.ToString().PadLeft(2, '0');

                    slots.Add(new WScheduleSlot { SlotIndex = vbs.SlotIndex, StartTime = startTime, EndTime = endTime, BookId = bookid, BookUserId = bookUserId, BookCardGroupId = bookCardGroupId,
                    Bookable = vbs.Bookable == 0 ? false : true, FirstName = firstName, LastName = lastName, Type = bookType, Status = status});
                }

                int specialday = 0;
                bool extraschedule = false;
                // The day's special-day and extra flags come from its first slot row; a day
                // without slot rows reports 0 and false.
                VElsBookingSchedule firstOption = bsOptions.FirstOrDefault();
                if (firstOption != null)
                {
                    // DayNumber values above 7 are special days and are shifted down by 7, so
                    // DayNumber 9 gives SpecialDay 2, while weekday rows 1 to 7 give 0.
                    specialday = firstOption.DayNumber > 7 ? firstOption.DayNumber - 7 : 0;
                    extraschedule = firstOption.ExtraSchedule == 0 ? false : true;
                }
				// Days are appended in date order from the start date, which CheckBookingSchedule
				// relies on when it takes the first day.
				scheduleRoot.ScheduleDays.Add(new WScheduleDay{ScheduleDate = searchDay, ScheduleSlots = slots, WeekDay = dayOfWeek, SpecialDay = specialday, ExtraSchedule = extraschedule});
            }

            return ErrorHelper.errorcode.Ok;
        }

        //GET api/booking/{oid}/start/{sdate}/end/{edate}
        [HttpGet]
        [Route("api/booking/{oid}/start/{sdate}/end/{edate}")]
        public HttpResponseMessage Get(Int32 oid, string sdate, string edate)
        {
            // Route values are checked before the token; an oid of 0 or an empty date returns
            // InputInvalid.
            if (oid == 0 || string.IsNullOrEmpty(sdate) || string.IsNullOrEmpty(edate))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);

            NameValueCollection reqQueryNVC = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string tokenStr = reqQueryNVC["accesstoken"];
            Token tokenObj = LoginHelper.GetToken(Request, tokenStr);
            if (tokenObj == null)
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            RaServiceEls servObj = new RaServiceEls();
            if (!servObj.AttachSession(tokenObj.id, tokenObj.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);

            WScheduleRoot scheduleRoot;
            // Any error code from GetScheduleDays is passed to the caller unchanged, including
            // InputInvalid for a range over 90 days.
            ErrorHelper.errorcode err = GetScheduleDays(servObj,oid,sdate,edate,out scheduleRoot);
            if (err != ErrorHelper.errorcode.Ok)
                return ErrorHelper.GetErrorResponse(err);

            string json = SerializationHelper.ToJson(scheduleRoot);
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
        }
        #endregion
    }
}
