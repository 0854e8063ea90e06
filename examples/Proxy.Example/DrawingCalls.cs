// DrawingProvider's calls: drawings with background images, items and icons, unit relations, state
// windows, publishing with progress, and the RControl calls (refused where the server holds no RControl licence).
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using DaldaLia.M5.ImageToolkit;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace Proxy.Example
{
    static partial class Program
    {
        /// <summary>
        /// Runs the DrawingProvider calls one after another on a single example drawing: create,
        /// update, read, copy, icons, unit relation, state windows, publishing, cache and RControl
        /// calls. The drawing is deleted at the end, so an exception from an earlier call leaves it
        /// on the server.
        /// </summary>
        static void DrawingCalls(Provider provider)
        {
            var drawings = new DrawingProvider(provider.Proxy, new Log4NetLogger());
            byte[] background;
            // One blank 64x48 bitmap, serialized to bytes, serves as both the drawing background
            // and the icon image.
            using (var image = new Bitmap(64, 48))
            {
                background = ImageSerializer.ToByteArray(image);
            }

            var drawing = new DrawingModel { Name = "Example plan", Description = "Ground floor", BackgroundImageBytes = background };
            // With no unit that supports drawings, the drawing gets no item, and the relation
            // below is made with UnitId 0.
            var unit = provider.GetUnitsThatSupportDrawings().FirstOrDefault();
            if (unit != null)
            {
                var item = drawings.CreateDrawingItem(drawing, unit);
                drawing.Items.Add(item);
                Console.WriteLine("CreateDrawingItem(" + unit.Name + "): " + item.GetType().Name + " '" + item.Name + "'");
            }

            // The Id printed here is the one that every later drawing call, down to Delete, uses.
            Console.WriteLine("Create: rows " + drawings.Create(drawing) + ", id " + drawing.Id + ", stamp " + drawing.ChangedTimeStamp);
            drawing.Name = "Example plan (renamed)";
            Console.WriteLine("Update: rows " + drawings.Update(drawing));
            var read = drawings.GetDrawing(drawing.Id);
            Console.WriteLine("GetDrawing(" + drawing.Id + "): '" + read.Name + "', " + read.Items.Count + " item(s)");
            var image2 = ImageSerializer.FromByteArray(drawings.GetDrawingBackground(drawing.Id));
            Console.WriteLine("GetDrawingBackground: " + image2.Width + "x" + image2.Height + " PNG");
            Console.WriteLine("GetDrawings: " + string.Join(", ", drawings.GetDrawings().Select(d => d.Id + " '" + d.Name + "'")));
            // The copy is only printed and never saved, so it needs no cleanup.
            var copy = drawings.NewDrawingByCopyingDrawing(read);
            Console.WriteLine("NewDrawingByCopyingDrawing: id " + copy.Id + " (unsaved), '" + copy.Name + "', " + copy.Items.Count + " item(s)");

            // Create returns the icon model, and that returned model is the one updated and then
            // deleted.
            var icon = drawings.Create(new DrawingItemIconModel { Name = "Door icon", ItemIconByte = background });
            icon.Description = "Door, closed";
            drawings.Update(icon);
            Console.WriteLine("Icons: " + string.Join(", ", drawings.GetAllDrawingItemIcons().Select(i => i.Id + " '" + i.Name + "' " + i.Description)));
            Console.WriteLine("GetDrawingItemBackground(" + icon.Id + "): " + drawings.GetDrawingItemBackground(icon.Id).Length + " bytes");
            drawings.Delete(icon);
            Console.WriteLine("Icon deleted; icons left: " + drawings.GetAllDrawingItemIcons().Count);

            // unit?.UnitId ?? 0 keeps this call working when no unit was found above.
            var relation = drawings.SetDrawingToUnitRelation(new DrawingUnitRelationModel { DrawingId = drawing.Id, UnitId = unit?.UnitId ?? 0, IsDefaultDrawing = true });
            Console.WriteLine("SetDrawingToUnitRelation: id " + relation.Id + ", GetDrawingUnitRelation default " + drawings.GetDrawingUnitRelation(drawing.Id, relation.UnitId).IsDefaultDrawing
                              + ", relations " + drawings.GetAllDrawingUnitRelations().Count + ", status " + drawings.GetRelationStatus(relation));
            drawings.DeleteDrawingToUnitMap(relation);
            // The status is printed again after the removal so it can be compared with the one
            // before.
            Console.WriteLine("DeleteDrawingToUnitMap: status now " + drawings.GetRelationStatus(relation));

            var windows = drawings.GetAllStateWindows();
            Console.WriteLine("GetAllStateWindows: " + string.Join(", ", windows.Select(w => w.Id + " '" + w.Name + "'")));
            // UpgradeIngrafDrawing is tried only when the server has a state window, and only on
            // the first one.
            if (windows.Count > 0)
            {
                var upgraded = drawings.UpgradeIngrafDrawing(windows[0].Id);
                Console.WriteLine("UpgradeIngrafDrawing(" + windows[0].Id + "): drawing " + upgraded.Id + " '" + upgraded.Name + "'");
            }

            // The server reports publishing as work info to sessions following async work; the caller turns it into progress.
            var published = new ManualResetEventSlim();
            // The first progress report sets the event, which lets the Wait below return early.
            drawings.ProgressChangeEvent += (s, e) =>
            {
                Console.WriteLine("Publish progress: " + e.ProgressBarValue + "% (bar shown: " + e.ProgressBarShow + ")");
                published.Set();
            };
            // Only work info whose Id is 4711, the number passed to PublishDrawings, becomes
            // progress; Param1 40 shows the bar at 40%, and Param1 100 hides it.
            EventHandler<DaldaLia.M5.DataAccessContract.WorkInfoEventArgs> onWork = (s, e) => { if (e.Id == 4711) drawings.OnProgressChangeEvent(e.Param1 < 100, e.Param1); };
            provider.ServerWorkInfoEvents += onWork;
            // The handler is attached and the subscription is made before publishing starts, so
            // reports that come back quickly are not lost.
            provider.SubscribeToAsynWorkEvents();
            drawings.PublishWorkRunning = true;
            drawings.PublishDrawings(4711);
            // The wait ends after at most 10 seconds; with no progress, only a message is printed
            // and the calls go on.
            Console.WriteLine("PublishDrawings(4711): " + (published.Wait(TimeSpan.FromSeconds(10)) ? "done" : "no progress within 10 s"));
            // Cleanup runs in the reverse order of the setup above.
            drawings.PublishWorkRunning = false;
            provider.UnsubscribeToAsynWorkEvents();
            provider.ServerWorkInfoEvents -= onWork;

            drawings.ClearServerDrawingCache();
            Console.WriteLine("ClearServerDrawingCache: done");
            // The unit's central unit connection is used, or 1 when no unit was found.
            var conNumber = unit?.CentralUnitConnectionId ?? 1;
            Console.WriteLine("GetAlarmSystemAccessLevelNames(" + conNumber + "): '" + drawings.GetAlarmSystemAccessLevelNames(conNumber) + "'");

            try
            {
                drawing.ShowInRcontrol = true;
                drawings.UpdateShowInRControl(drawing);
                Console.WriteLine("UpdateShowInRControl: done");
            }
            catch (ApplicationException ex)
            {
                // On refusal the flag is set back to false, so the drawing model passed to Delete
                // has it unset.
                drawing.ShowInRcontrol = false;
                Console.WriteLine("UpdateShowInRControl refused: " + ex.Message);
            }

            try
            {
                Console.WriteLine("GetAllRControlDrawings(0, 10): " + drawings.GetAllRControlDrawings(0, 10).Count + " drawing(s)");
            }
            catch (ApplicationException ex)
            {
                Console.WriteLine("GetAllRControlDrawings refused: " + ex.Message);
            }

            // Deleted last, because every call above works on this drawing's Id.
            drawings.Delete(drawing);
            Console.WriteLine("Delete(" + drawing.Id + "): drawings left " + drawings.GetDrawings().Count);
        }
    }
}
