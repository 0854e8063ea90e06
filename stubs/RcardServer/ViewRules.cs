// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The columns of the views that are not plain copies of their base table's columns: each is filled from
// the related rows the way its name says (a plain reading of the names, not the real server's views).
using System.Collections.Generic;
using System.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;

namespace RcardServer
{
    internal static class ViewRules
    {
        // Users show in VElsBookUser only with a booking right (the view joins users with their rights).
        public static bool Shows(DataStore store, DbBase source, System.Type view)
        {
            return view != typeof(VElsBookUser) || store.RowsOf(typeof(VElsBookingRight)).Cast<VElsBookingRight>().Any(r => r.PkUserNumber == source.Id);
        }

        // Columns the server fills itself when a row is stored: a card's raw identity bytes (16, from its CardIdentity text).
        public static void FillColumns(DbBase row)
        {
            if (row is Card card && card.CardIdentityRaw == null)
            {
                card.CardIdentityRaw = new byte[16];
                var text = System.Text.Encoding.ASCII.GetBytes(card.CardIdentity ?? "");
                System.Array.Copy(text, card.CardIdentityRaw, System.Math.Min(16, text.Length));
            }
        }

        // The access groups named in a card group's options ("¤FkAccessgroups=1,2").
        private static List<int> AccessGroupIds(ZBookCardGroup group) =>
            (group?.Options ?? "").Split('¤').Where(o => o.StartsWith("FkAccessgroups=", System.StringComparison.OrdinalIgnoreCase))
                .SelectMany(o => o.Substring(15).Split(',')).Select(x => int.TryParse(x.Trim(), out var i) ? i : -1).ToList();

        /// <summary>
        /// Rows of the views made from several tables (null for any other type): VMessageUser and VMessageUnit
        /// are a message's user (RelationType 1) and unit (0) relations with the user's or unit's columns and
        /// its id; VMessageInfo counts per message (read: relation state past 1, new; signed: a Signed date);
        /// VElsBookingRight is each user's card group with each access group (ELSAssigned) named in its
        /// options, with each bookable object (VElsSelection) of that access group's system.
        /// </summary>
        public static List<DbBase> Joined(DataStore store, System.Type t)
        {
            if (t == typeof(VElsBookingRight))
            {
                var groups = store.RowsOf(typeof(AccessGroup)).Cast<AccessGroup>().Where(g => g.ELSAssigned > 0).ToList();
                var selections = store.RowsOf(typeof(VElsSelection)).Cast<VElsSelection>().ToList();
                var id = 0;
                return store.RowsOf(typeof(User)).Cast<User>()
                    .Select(u => store.RowsOf(typeof(ZBookCardGroup)).Cast<ZBookCardGroup>().FirstOrDefault(g => g.FkUser == u.Id))
                    .Where(c => c != null)
                    .SelectMany(c => groups.Where(g => AccessGroupIds(c).Contains(g.Id)).SelectMany(g => selections.Where(s => s.RaSystem == g.RaSystem)
                        .Select(s => (DbBase)new VElsBookingRight
                        {
                            Id = ++id, PkUserNumber = c.FkUser ?? 0, PkCardGroup = c.Id, CardType = c.CardType ?? 0, PkAccessGroup = g.Id,
                            NumberType = g.NumberType ?? 0, StartDate = g.StartDate, EndDate = g.EndDate, ELSAssigned = g.ELSAssigned ?? 0,
                            PkObject = s.PkObject, SelectionId = s.SelectionId, RaSystem = s.RaSystem, Unit = s.Unit
                        }))).ToList();
            }

            if (t != typeof(VMessageUser) && t != typeof(VMessageUnit) && t != typeof(VMessageInfo))
            {
                return null;
            }

            var relations = store.RowsOf(typeof(MessageRelation)).Cast<MessageRelation>().ToList();
            if (t == typeof(VMessageUser))
            {
                return relations.Where(r => r.RelationType == 1)
                    .Select(r => new { r, u = store.RowsOf(typeof(User)).Cast<User>().FirstOrDefault(x => x.Id == r.FkRelation) })
                    .Where(x => x.u != null)
                    .Select(x => (DbBase)new VMessageUser
                    {
                        Id = x.u.Id, FkMessage = x.r.FkMessage, FirstName = x.u.FirstName, LastName = x.u.LastName,
                        Status = x.u.Status, Type = x.u.Type,
                        IsRead = (x.r.State ?? 0) > 1 ? 1 : 0, IsSigned = string.IsNullOrEmpty(x.r.Signed) ? 0 : 1
                    }).ToList();
            }

            if (t == typeof(VMessageUnit))
            {
                return relations.Where(r => r.RelationType == 0)
                    .Select(r => new { r, u = store.RowsOf(typeof(Unit)).Cast<Unit>().FirstOrDefault(x => x.Id == r.FkRelation) })
                    .Where(x => x.u != null)
                    .Select(x => (DbBase)new VMessageUnit { Id = x.u.Id, FkMessage = x.r.FkMessage, Name = x.u.Name, Type = x.u.Type })
                    .ToList();
            }

            var documents = store.RowsOf(typeof(Document)).Cast<Document>().ToList();
            var today = System.DateTime.Now.ToString("yyyyMMdd");
            return store.RowsOf(typeof(InfoMessage)).Cast<InfoMessage>().Select(m =>
            {
                var users = relations.Where(r => r.FkMessage == m.Id && r.RelationType == 1).ToList();
                var docs = documents.Where(d => d.Id == m.FkDocument || d.Id == m.FkHeaderDocument).ToList();
                return (DbBase)new VMessageInfo
                {
                    Id = m.Id,
                    UserTotal = users.Count,
                    UserRead = users.Count(r => (r.State ?? 0) > 1),
                    UserSigned = users.Count(r => !string.IsNullOrEmpty(r.Signed)),
                    PanelTotal = relations.Count(r => r.FkMessage == m.Id && r.RelationType == 0),
                    Active = string.Compare(m.TimePublishStart ?? "", today, System.StringComparison.Ordinal) <= 0
                             && string.Compare(today, string.IsNullOrEmpty(m.TimePublishEnd) ? "99991231" : m.TimePublishEnd, System.StringComparison.Ordinal) <= 0 ? 1 : 0,
                    HasImage = docs.Any(d => d.DocumentType != 4 && d.DocumentImage?.Length > 0) ? 1 : 0,
                    HasPdf = docs.Any(d => d.DocumentType == 4 && d.DocumentImage?.Length > 0) ? 1 : 0,
                    DataSize = docs.Sum(d => (d.DocumentImage?.Length ?? 0) + (d.DocumentText?.Length ?? 0))
                };
            }).ToList();
        }

        public static void Fill(DataStore store, DbBase source, DbBase view)
        {
            switch (view)
            {
                case VElsUser u:
                    var user = (User)source;
                    u.FkChild = store.RowsOf(typeof(User)).Cast<User>().Where(c => c.FkParent == user.Id).Select(c => (int?)c.Id).LastOrDefault();
                    u.HasDebit = (user.FkDEBPriceList ?? 0) != 0 ? 1 : 0;
                    var group = store.RowsOf(typeof(ZBookCardGroup)).Cast<ZBookCardGroup>().FirstOrDefault(g => g.FkUser == user.Id);
                    u.Balance = group?.Balance ?? 0;
                    u.LastCalc = group?.LastCalc;
                    var period = store.RowsOf(typeof(DEBPeriod)).Cast<DEBPeriod>().Where(p => p.FkUser == user.Id && p.State < 3).OrderBy(p => p.Id).LastOrDefault();
                    u.PeriodId = period?.Id;
                    u.PeriodEndDate = period?.EndDate;
                    u.MessageCount = store.RowsOf(typeof(MessageRelation)).Cast<MessageRelation>().Count(m => m.RelationType == 1 && m.FkRelation == user.Id);
                    // Register: one of the user's held cards has BlockRegInfo 0; card booking: one is in a card group;
                    // booking right: an access group (ELSAssigned) named in the card group's options ("¤FkAccessgroups=1,2").
                    var cards = store.RowsOf(typeof(Card)).Cast<Card>().Where(c => c.FkUserNumber == user.Id).ToList();
                    u.ShowRegister = cards.Any(c => c.Type != 4 && c.BlockRegInfo == 0) ? 1 : 0;
                    u.HasCardBooking = cards.Any(c => c.FkBookCardGroup > 0) ? 1 : 0;
                    var accessIds = AccessGroupIds(group);
                    u.HasBookingRight = store.RowsOf(typeof(AccessGroup)).Cast<AccessGroup>().Any(g => accessIds.Contains(g.Id) && g.ELSAssigned > 0) ? 1 : 0;
                    break;
                case VElsCard c:
                    // Held cards show in the entrance panel's register; cards in a card group can book.
                    c.HasPanel = c.FkUserNumber.HasValue && c.FkUserNumber > 0 ? 1 : 0;
                    c.HasBooking = c.FkBookCardGroup > 0 ? 1 : 0;
                    break;
                case VElsDebTransaction t:
                    t.TransactionTime = ((DEBTransaction)source).StartTime;
                    t.UserBalance2 = store.RowsOf(typeof(ZBookCardGroup)).Cast<ZBookCardGroup>().FirstOrDefault(g => g.FkUser == t.FkUser)?.Balance;
                    break;
                case VElsBooking b:
                    var area = (ZBookArea)source;
                    b.SlotIndex = area.Pass ?? 0;
                    b.Bits = area.Bits ?? 0;
                    b.State = area.State ?? 0;
                    b.FkCardGroup = area.FkCardGroup ?? 0;
                    b.PkObject = area.FkBookObject ?? 0;
                    b.Unit = area.FkUnit ?? 0;
                    var obj = store.RowsOf(typeof(ZBookObject)).Cast<ZBookObject>().FirstOrDefault(o => o.Id == area.FkBookObject);
                    b.ObjectName = obj?.Name;
                    b.RaSystem = obj?.RaSystem ?? 0;
                    b.FkConNr = obj?.FkConNr ?? 0;
                    b.FkDEBPriceList = obj?.FkDEBPriceList ?? 0;
                    var cardGroup = store.RowsOf(typeof(ZBookCardGroup)).Cast<ZBookCardGroup>().FirstOrDefault(g => g.Id == area.FkCardGroup);
                    b.CardGroupName = cardGroup?.Name;
                    b.PkUserNumber = cardGroup?.FkUser ?? 0;
                    var selection = store.RowsOf(typeof(VElsSelection)).Cast<VElsSelection>().FirstOrDefault(s => s.PkObject == b.PkObject);
                    b.PkSelection = selection?.SelectionId ?? 0;
                    b.SelectionName = selection?.SelectionName;
                    var booker = store.RowsOf(typeof(User)).Cast<User>().FirstOrDefault(x => x.Id == b.PkUserNumber);
                    b.FirstName = booker?.FirstName;
                    b.LastName = booker?.LastName;
                    b.Type = booker?.Type ?? 0;
                    break;
                case VElsBookUser bu:
                    var right = store.RowsOf(typeof(VElsBookingRight)).Cast<VElsBookingRight>().First(r => r.PkUserNumber == bu.Id);
                    bu.PkAccessGroup = right.PkAccessGroup;
                    bu.AccessStartDate = right.StartDate;
                    bu.AccessEndDate = right.EndDate;
                    bu.BookObjectId = right.PkObject;
                    bu.SelectionId = right.SelectionId;
                    bu.RaSystem = right.RaSystem;
                    bu.Unit = right.Unit;
                    break;
            }
        }
    }
}
