// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The web calls (IGeneralService, IElsWebAdminService, IId06Service, IAttendanceService), each doing the
// plain thing its name says on the in-memory rows.
//
// NOTE: the ElsWebAdmin search calls take a raw SQL fragment (sqlinject). This stand-in has no SQL
// database: SearchCard and SearchMessageUnit apply it to their rows through SqlWhere (a small evaluator
// of such fragments). Both are paged ("page" is a page number of "pagesize").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DaldaLia.M5.DataAccessContract.DataObjects;
using DaldaLia.M5.RcardService.Messages;
using Newtonsoft.Json;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;

namespace RcardServer
{
    public partial class RcardService
    {
        // DEBPeriod states as the client reads them: 1 open, 3 checked out.
        private const int PeriodOpen = 1;
        private const int PeriodCheckedOut = 3;

        // Async work result id of a camping check-out (what the client waits for).
        private const int AsyncCampingCheckOut = 30;

        #region IGeneralService

        public DefaultResponse AddExtraBooking(DefaultRequest request)
        {
            // One more booking allowed for the user's card group (AccessMax + 1); -1 when the user has none.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var userId = Param<int>(request, "userid");
                var group = _store.All<ZBookCardGroup>().FirstOrDefault(g => g.FkUser == userId);
                if (group == null)
                {
                    r.Data = -1;
                    return;
                }

                int.TryParse(group.AccessMax, out var max);
                group.AccessMax = (max + 1).ToString(CultureInfo.InvariantCulture);
                r.Data = max + 1;
            });
        }

        public DefaultResponse CampingCheckIn(DefaultRequest request)
        {
            // Opens a debit period for the user from the start time; answers the new period's id.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var userId = Param<int>(request, "fkuser");
                var start = Param<string>(request, "starttime") ?? DateTime.Now.ToString("yyyyMMddHHmmss");
                if (_store.Find<User>(userId) == null)
                {
                    r.Data = -1;
                    return;
                }

                var period = new DEBPeriod
                {
                    FkUser = userId,
                    StartDate = Part(start, 0, 8),
                    StartTime = Part(start, 8, 6),
                    State = PeriodOpen
                };
                _store.Save(new DbBase[] { period });
                r.Data = period.Id;
            });
        }

        public DefaultResponse CampingCalculate(DefaultRequest request)
        {
            // Sets the period's end time to the given time (the period stays open); 0 = done.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var period = _store.Find<DEBPeriod>(Param<int>(request, "pkperiod"));
                if (period == null)
                {
                    r.Data = -1;
                    return;
                }

                var end = Param<string>(request, "endtime") ?? DateTime.Now.ToString("yyyyMMddHHmmss");
                period.EndDate = Part(end, 0, 8);
                period.EndTime = Part(end, 8, 6);
                r.Data = 0;
            });
        }

        public DefaultResponse CampingCheckOut(DefaultRequest request)
        {
            // Starts the check-out (0 = started); its result comes as async work result 30 to subscribed sessions.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var periodId = Param<int>(request, "pkperiod");
                var period = _store.Find<DEBPeriod>(periodId);
                var error = 0;
                var text = "Checked out";
                if (period == null)
                {
                    error = 1;
                    text = "No such period";
                }
                else
                {
                    var end = Param<string>(request, "endtime") ?? DateTime.Now.ToString("yyyyMMddHHmmss");
                    period.EndDate = Part(end, 0, 8);
                    period.EndTime = Part(end, 8, 6);
                    period.State = PeriodCheckedOut;
                }

                AsyncResult(AsyncCampingCheckOut, periodId, error, text);
                r.Data = 0;
            });
        }

        public DefaultResponse CampingClear(DefaultRequest request)
        {
            // Removes the period's transactions; 0 = done.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var periodId = Param<int>(request, "pkperiod");
                _store.Delete(_store.All<DEBTransaction>().Where(t => t.FkPeriod == periodId).Cast<DbBase>().ToList());
                r.Data = 0;
            });
        }

        public DefaultResponse CampingDelete(DefaultRequest request)
        {
            // Removes the period and its transactions; 0 = done (also when it was already gone).
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var periodId = Param<int>(request, "pkperiod");
                _store.Delete(_store.All<DEBTransaction>().Where(t => t.FkPeriod == periodId).Cast<DbBase>().ToList());
                var period = _store.Find<DEBPeriod>(periodId);
                if (period != null)
                {
                    _store.Delete(new DbBase[] { period });
                }

                r.Data = 0;
            });
        }

        public DefaultResponse CampingLoadBalance(DefaultRequest request)
        {
            // Adds the sum to the balance of the user's card group, booked as a transaction; 0 = done.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
                r.Data = Book(Param<int>(request, "fkuser"), Param<string>(request, "time"), Param<string>(request, "text"), Param<double>(request, "sum"), true));
        }

        public DefaultResponse CampingCreateTransaction(DefaultRequest request)
        {
            // Charges the sum to the user (balance minus the sum), booked as a transaction; 0 = done.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
                r.Data = Book(Param<int>(request, "fkuser"), Param<string>(request, "time"), Param<string>(request, "text"), Param<double>(request, "sum"), false));
        }

        public DefaultResponse SendPreBookings(DefaultRequest request)
        {
            // Hands the units' pending bookings to them (units listed with ',', ';' or '¤'): new ones (state 0)
            // become sent (1), cancelled sent ones (2) are removed. 0 = done.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var units = (Param<string>(request, "units") ?? "").Split(new[] { ',', ';', '¤' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(u => int.TryParse(u.Trim(), out var id) ? id : -1).ToList();
                var areas = _store.All<ZBookArea>().Where(a => a.FkUnit.HasValue && units.Contains(a.FkUnit.Value)).ToList();
                foreach (var a in areas.Where(a => (a.State ?? 0) == 0))
                {
                    a.State = 1;
                }

                _store.Delete(areas.Where(a => a.State == 2).Cast<DbBase>().ToList());
                r.Data = 0;
            });
        }

        public DefaultResponse GetUnitStatesToString(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var unit = _store.Find<Unit>(Param<int>(request, "unit")) ?? throw new ArgumentException("No such unit.");
                r.Data = $"Id={unit.Id}¤Name={unit.Name}¤Type={unit.Type}¤State={unit.State}";
            });
        }

        public DefaultResponse GetFENVATIAAccessLicUnits(DefaultRequest request)
        {
            // No licence is held by this stand-in: no licensed units.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) => r.Data = "");
        }

        public DefaultResponse SubscribeToAsyncEvents(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) => s.AsyncEventsSubscribed = true);
        }

        public DefaultResponse UnsubscribeToAsyncEvents(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                s.AsyncEventsSubscribed = false;
                lock (s.AsyncEvents)
                {
                    s.AsyncEvents.Clear();
                }
            });
        }

        public DefaultResponse GetAsyncEvents(DefaultRequest request)
        {
            // The session's async work results since the last call (JSON), then forgotten.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                lock (s.AsyncEvents)
                {
                    r.Data = JsonConvert.SerializeObject(s.AsyncEvents);
                    s.AsyncEvents.Clear();
                }
            });
        }

        public DefaultResponse ChangeWebUserPassword(DefaultRequest request)
        {
            // Sets the web password of the user with that web user name; 0 = done, -1 = no such web user.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var webUser = Param<string>(request, "webuser");
                var user = _store.All<User>().FirstOrDefault(u => !string.IsNullOrEmpty(u.Web) && string.Equals(u.Web, webUser, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                {
                    r.Data = -1;
                    return;
                }

                user.WebPassword = Param<string>(request, "cryptdata");
                r.Data = 0;
            });
        }

        public DefaultResponse ChangeCardPin(DefaultRequest request)
        {
            // 0 = changed, -1 = no such card, -2 = wrong old PIN, -3 = the new PIN breaks the PIN policy.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var card = _store.Find<Card>(Param<int>(request, "PkCard"));
                var newPin = Param<string>(request, "PinNew");
                if (card == null)
                {
                    r.Data = -1;
                }
                else if ((card.PinCode ?? "") != (Param<string>(request, "PinOld") ?? ""))
                {
                    r.Data = -2;
                }
                else if (PinPolicy(newPin) != 0)
                {
                    r.Data = -3;
                }
                else
                {
                    card.PinCode = newPin;
                    r.Data = 0;
                }
            });
        }

        public DefaultResponse CheckPinPolicy(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) => r.Data = PinPolicy(Param<string>(request, "PinCode")));
        }

        public DefaultResponse GenerateRandomToken(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789";
                var length = Math.Max(1, Param<int>(request, "length"));
                var bytes = new byte[length];
                using (var rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(bytes);
                }

                var sb = new StringBuilder(length);
                foreach (var b in bytes)
                {
                    sb.Append(chars[b % chars.Length]);
                }

                r.Data = sb.ToString();
            });
        }

        public DefaultResponse ValidateApiSecret(DefaultRequest request)
        {
            // 0 = a known API secret (seed "apiSecrets"), -1 = not known.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
                r.Data = _seed.ApiSecrets.Contains(Param<string>(request, "apikey") ?? "") ? 0 : -1);
        }

        #endregion

        #region IElsWebAdminService

        public DefaultResponse ElsWebAdmin_SearchCard(DefaultRequest request)
        {
            // The SQL fragment is applied (SqlWhere) to each user joined with its cards (a user without cards
            // gives one row with empty card columns); the matching users' ids, paged.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var sql = Param<string>(request, "sqlinject");
                var cards = _store.All<Card>();
                var ids = _store.All<User>().Where(u => cards.Where(c => c.FkUserNumber == u.Id).DefaultIfEmpty()
                    .Any(c => SqlWhere.Matches(sql, col => CardUserColumn(u, c, col)))).Select(u => u.Id).OrderBy(i => i).ToList();
                r.Data = Page(ids, request);
            });
        }

        // A column of the card search (IWCardUser's names): the user's, else its card's.
        private static object CardUserColumn(User u, Card c, string column)
        {
            switch (column.ToLowerInvariant())
            {
                case "pkusernumber": return u.Id;
                case "lastname": return u.LastName;
                case "fkdepartment": return u.FkDepartment;
                case "fkusergroup": return u.FkUserGroup;
                case "status": return u.Status;
                case "type": return c?.Type;
                case "cardidentity": return c?.CardIdentity;
                case "blocked": return c?.Blocked;
                case "dateperiods": return c?.DatePeriods;
                case "phonetele": return c?.PhoneTele;
                case "fieldex1": return c?.FieldEx1;
                case "fieldex2": return c?.FieldEx2;
                default: throw new FormatException("Invalid column name '" + column + "'.");
            }
        }

        public DefaultResponse ElsWebAdmin_SearchMessageUnit(DefaultRequest request)
        {
            // The SQL fragment is applied (SqlWhere) to each message joined with its target units (a message
            // without units gives one row with empty unit columns); the matching messages' ids, paged.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var sql = Param<string>(request, "sqlinject");
                var units = _store.All<Unit>();
                var relations = _store.All<MessageRelation>().Where(m => m.RelationType == 0).ToList();
                var ids = _store.All<InfoMessage>().Where(m =>
                {
                    var targets = relations.Where(x => x.FkMessage == m.Id).Select(x => units.FirstOrDefault(u => u.Id == x.FkRelation)).Where(u => u != null).DefaultIfEmpty();
                    return targets.Any(u => SqlWhere.Matches(sql, c => MessageUnitColumn(m, u, c)));
                }).Select(m => m.Id).OrderBy(i => i).ToList();
                r.Data = Page(ids, request);
            });
        }

        // A column of the message search (IWMessageSearchUnit's names); IsPanel: the unit is an entrance panel.
        private static object MessageUnitColumn(InfoMessage m, Unit u, string column)
        {
            switch (column.ToLowerInvariant())
            {
                case "pkmessage": return m.Id;
                case "messagetype": return m.MessageType;
                case "timecreated": return m.TimeCreated;
                case "timepublishstart": return m.TimePublishStart;
                case "timepublishend": return m.TimePublishEnd;
                case "messagetitel": return m.MessageTitel;
                case "showweb": return m.ShowWeb;
                case "pkunitnumber": return u?.Id;
                case "name": return u?.Name;
                case "type": return u?.Type;
                case "ispanel": return u == null ? (object)null : new[] { "117", "118", "134", "136" }.Contains(u.Type) ? 1 : 0;
                default: throw new FormatException("Invalid column name '" + column + "'.");
            }
        }

        private static QueryObject Page(List<int> ids, DefaultRequest request)
        {
            var page = Math.Max(0, Param<int>(request, "page"));
            var size = Param<int>(request, "pagesize");
            var slice = size > 0 ? ids.Skip(page * size).Take(size) : ids;
            return new QueryObject { TotalCount = ids.Count, Data = slice.Cast<object>().ToArray() };
        }

        #endregion

        #region IId06Service (needs the ID06 licence, which this stand-in does not hold)

        public DefaultResponse Id06_TimeSum(DefaultRequest request) => Id06NotLicensed(request);

        public DefaultResponse Id06_AttendanceList(DefaultRequest request) => Id06NotLicensed(request);

        public DefaultResponse Id06_CompanyList(DefaultRequest request) => Id06NotLicensed(request);

        public DefaultResponse Id06_SubscribeToAttendanceList(DefaultRequest request) => Id06NotLicensed(request);

        public DefaultResponse Id06_UnSubscribeToAttendanceList(DefaultRequest request) => Id06NotLicensed(request);

        private DefaultResponse Id06NotLicensed(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) => throw new InvalidOperationException("ID06 is not licensed on this server."));
        }

        #endregion

        #region IAttendanceService

        public DefaultResponse GetAttendanceRevision(DefaultRequest request)
        {
            // Revision of the attendance data: nothing changes it here, so it is 0.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) => r.Data = 0UL);
        }

        #endregion

        // Books a load (plus) or a charge (minus) on the user's balance; 0 = done, -1 = no such user.
        private int Book(int userId, string time, string text, double sum, bool load)
        {
            if (_store.Find<User>(userId) == null)
            {
                return -1;
            }

            time = string.IsNullOrEmpty(time) ? DateTime.Now.ToString("yyyyMMddHHmmss") : time;
            var group = _store.All<ZBookCardGroup>().FirstOrDefault(g => g.FkUser == userId);
            if (group != null)
            {
                group.Balance = (group.Balance ?? 0) + (load ? sum : -sum);
                group.LastCalc = time;
            }

            var period = _store.All<DEBPeriod>().Where(p => p.FkUser == userId && p.State < PeriodCheckedOut).OrderBy(p => p.Id).LastOrDefault();
            _store.Save(new DbBase[]
            {
                new DEBTransaction
                {
                    FkUser = userId,
                    FkPeriod = period?.Id,
                    StartTime = time,
                    EndTime = time,
                    Amount = load ? sum : -sum,
                    Price = load ? -sum : sum,
                    PriceCause = text,
                    TransactionState = 1
                }
            });
            return 0;
        }

        private void AsyncResult(int id, int param, int error, string text)
        {
            var ev = new AsyncServerEvent { Id = id, Param = param, Error = error, TextInfo = text, ReceivedDateTime = DateTime.Now };
            foreach (var s in _sessions.All.Where(x => x.AsyncEventsSubscribed))
            {
                lock (s.AsyncEvents)
                {
                    s.AsyncEvents.Add(ev);
                }
            }

            Notify(x => x.AsyncEventsSubscribed || x.AsyncWorkSubscribed, cb => cb.ServerAscWorkResultEventRaised(id, param, error, text));
        }

        // 0 = a PIN of 4 to 8 digits, 1 = not.
        private static int PinPolicy(string pin)
        {
            return pin != null && pin.Length >= 4 && pin.Length <= 8 && pin.All(char.IsDigit) ? 0 : 1;
        }

        private static string Part(string s, int start, int length)
        {
            return s.Length >= start + length ? s.Substring(start, length) : s.Length > start ? s.Substring(start) : "";
        }
    }
}
