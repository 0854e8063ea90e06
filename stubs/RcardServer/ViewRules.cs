// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The columns of the views that are not plain copies of their base table's columns: each is filled from
// the related rows the way its name says (a plain reading of the names, not the real server's views).
using System.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;

namespace RcardServer
{
    internal static class ViewRules
    {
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
                    u.MessageCount = store.RowsOf(typeof(MessageRelation)).Cast<MessageRelation>().Count(m => m.FkRelation == user.Id);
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
                    break;
            }
        }
    }
}
