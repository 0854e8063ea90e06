/*
 * Declares the drawing operations a client uses: creating, updating, copying and deleting
 * drawings, their item icons and their links to units, and reading background images as raw bytes.
 * It also covers state windows, paged RControl drawings, clearing the server drawing cache and
 * publishing drawings, with publishing progress reported through an event.
 */
using System;
using System.Collections.ObjectModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using SystemResources;

namespace DaldaLia.M5.RcardService.Proxy
{
    public interface IDrawingProvider
    {
        int Create(DrawingModel drawing);
        int Update(DrawingModel drawing);
        int UpdateShowInRControl(DrawingModel drawing);
        void Delete(DrawingModel drawing);
        DrawingModel GetDrawing(int drawingId);
        byte[] GetDrawingBackground(int drawingId);
        byte[] GetDrawingItemBackground(int iconId);
        DrawingModel NewDrawingByCopyingDrawing(DrawingModel drawing);
        ObservableCollection<DrawingModel> GetDrawings();

        DrawingItemModel CreateDrawingItem(DrawingModel drawing, BaseModel templateObject);

        /// <summary>
        /// The icon Create and Update overloads return the icon model, while the drawing overloads
        /// above return an int.
        /// </summary>
        DrawingItemIconModel Create(DrawingItemIconModel icon);
        DrawingItemIconModel Update(DrawingItemIconModel icon);
        void Delete(DrawingItemIconModel icon);
        ObservableCollection<DrawingItemIconModel> GetAllDrawingItemIcons();
        ObservableCollection<DrawingUnitRelationModel> GetAllDrawingUnitRelations();

        DrawingUnitRelationModel SetDrawingToUnitRelation(DrawingUnitRelationModel relation);
        void DeleteDrawingToUnitMap(DrawingUnitRelationModel relation);

        /// <summary>
        /// Publishing state is exposed through the settable PublishWorkRunning flag and
        /// ProgressChangeEvent, and OnProgressChangeEvent is public, taking a show flag and a
        /// double value for the progress bar.
        /// </summary>
        void PublishDrawings(int workId);
        bool PublishWorkRunning { get; set; }
        event EventHandler<ProgressBarEventArgs> ProgressChangeEvent;
        void OnProgressChangeEvent(bool progressBarShow, double progressBarValue);
        RelationStatus GetRelationStatus(DrawingUnitRelationModel relation);
        DrawingUnitRelationModel GetDrawingUnitRelation(int drawingId, int unitId);
        /// <summary>
        /// List is fully qualified here because this file imports System.Collections.ObjectModel
        /// but not System.Collections.Generic.
        /// </summary>
        System.Collections.Generic.List<StateWindowTransferObject> GetAllStateWindows(bool overview = false);
        DrawingModel UpgradeIngrafDrawing(int stateWindowId);

        ObservableCollection<DrawingModel> GetAllRControlDrawings(int startRow, int pageSize);

        void ClearServerDrawingCache();

        string GetAlarmSystemAccessLevelNames(int conNumber);
    }
}
