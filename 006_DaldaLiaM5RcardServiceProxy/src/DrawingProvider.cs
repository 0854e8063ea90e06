using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardServiceContracts;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Class that implements IDrawingProvider to work with data related to drawings.
    /// </summary>
    public class DrawingProvider : IDrawingProvider
    {
        /// <summary>
        /// Client used for communicating with the server.
        /// </summary>
        private readonly IProxy _client;
        private readonly DaldaLia.M5.LoggingContract.ILogger _logger;

        public DrawingProvider(IProxy client, DaldaLia.M5.LoggingContract.ILogger logger)
        {
            _client = client;
            _logger = logger;
        }

        #region IDrawingProvider Members

        /// <summary>
        /// Creates a new drawing object.
        /// </summary>
        /// <param name="drawing">Drawing to create.</param>
        /// <returns>Number of rows affected.</returns>
        public int Create(DrawingModel drawing)
        {
            if (drawing == null)
                throw new ArgumentNullException("drawing");

            DrawingRequest req = _client.PrepareRequest(new DrawingRequest());
            req.Action = RequestAction.Add;
            req.DrawingToSet = ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing);
            ItemResponse<DrawingTransferObject> response = _client.Instance.SetDrawing(req);
            _client.VerifyResponse(response, req);
            DrawingModel returnedObject = ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item);
            // The id is copied onto the caller's object so later updates and deletes of the same
            // instance refer to the row the server created.
            drawing.Id = response.Item.Id;
            // The caller's drawing keeps its own data and only takes the new time stamp, so the
            // next update carries the value the server expects.
            UpdateTimeStamp(drawing, returnedObject);
            // Item time stamps are matched by position, so the server must return the items in the
            // same order and at least as many as the caller sent; a shorter list throws an
            // out-of-range exception.
            UpdateTimeStamps(drawing.Items, ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingItemModel>>(response.Item.Items));
            return response.RowsAffected;
        }

        /// <summary>
        /// Marks drawing for update in the original implementation.
        /// </summary>
        /// <param name="drawing">Drawing to be updated.</param>
        /// <returns>Number of rows affected.</returns>
        public int Update(DrawingModel drawing)
        {
            if (drawing == null)
                throw new ArgumentNullException("drawing");

            DrawingRequest req = _client.PrepareRequest(new DrawingRequest());
            req.Action = RequestAction.Update;
            req.DrawingToSet = ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing);
            ItemResponse<DrawingTransferObject> response = _client.Instance.SetDrawing(req);
            _client.VerifyResponse(response, req);
            // Refreshing the time stamp after each update keeps the next update of the same
            // instance in step with the server.
            UpdateTimeStamp(drawing, ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item));
            UpdateTimeStamps(drawing.Items, ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingItemModel>>(response.Item.Items));
            return response.RowsAffected;
        }
        
        /// <summary>
        /// Updates drawing show in rControl flag.
        /// </summary>
        /// <param name="drawing">Drawing to update.</param>
        /// <returns>Number of rows affected.</returns>
        public int UpdateShowInRControl(DrawingModel drawing)
        {
            if (drawing == null)
                throw new ArgumentNullException("drawing");

            DrawingRequest req = _client.PrepareRequest(new DrawingRequest());
            req.Action = RequestAction.Update;
            req.DrawingToSet = ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing);
            // Uses its own service call instead of SetDrawing, though the request is built the
            // same way with the whole drawing attached.
            ItemResponse<DrawingTransferObject> response = _client.Instance.SetShowInRControl(req);
            _client.VerifyResponse(response, req);
            UpdateTimeStamp(drawing, ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item));
            UpdateTimeStamps(drawing.Items, ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingItemModel>>(response.Item.Items));
            return response.RowsAffected;
        }

        /// <summary>
        /// Marks drawing for delete in the original implementation.
        /// </summary>
        /// <param name="drawing">Drawing to be deleted.</param>
        public void Delete(DrawingModel drawing)
        {
            if (drawing == null)
                throw new ArgumentNullException("drawing");

            DrawingRequest req = _client.PrepareRequest(new DrawingRequest());
            req.Action = RequestAction.Delete;
            req.DrawingToSet = ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing);
            // No time stamps are refreshed because the drawing is gone once the call returns.
            ItemResponse<DrawingTransferObject> response = _client.Instance.SetDrawing(req);
            _client.VerifyResponse(response, req);
        }

        #endregion

        #region IDrawingProvider Members

        /// <summary>
        /// Gets all drawings.
        /// </summary>
        /// <returns>All the drawings.</returns>
        public ObservableCollection<DrawingModel> GetDrawings()
        {
            DrawingRequest req = _client.PrepareRequest(new DrawingRequest());
            // Images are left out of the list to keep the response small; fetch them per drawing
            // with GetDrawingBackground.
            req.DontLoadImages = true;
            ItemResponse<DrawingTransferObject> response = _client.Instance.GetDrawing(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingModel>>(response.Items);
        }

        /// <summary>
        /// Gets all drawings showen in rControl with pagination.
        /// </summary>
        /// <param name="startPage">Where to start showing drawings from.</param>
        /// <param name="pageSize">How many drawings to show on a page.</param>
        /// <returns>All the drawings matching the criteria.</returns>
        public ObservableCollection<DrawingModel> GetAllRControlDrawings(int startPage, int pageSize)
        {
            DrawingRequest req = _client.PrepareRequest(new DrawingRequest()
            {
                StartRow = startPage,
                PageSize = pageSize
            });

            ItemResponse<DrawingTransferObject> response = _client.Instance.GetAllRControlDrawings(req);
            _client.VerifyResponse(response, req);
            // This list is mapped with a separate mapper from the other drawing reads.
            return ProxyRControlDtoMapper.ToBusiness(response.Items);
        }

        /// <summary>
        /// Clears drawing cache stored on the server.
        /// </summary>
        public void ClearServerDrawingCache()
        {
            DefaultRequest req = _client.PrepareRequest(new DefaultRequest());

            DefaultResponse response = _client.Instance.ClearDrawingCache(req);
            _client.VerifyResponse(response, req);
        }

        /// <summary>
        /// Gets prepared string for drawing access level unit component tooltip.
        /// </summary>
        /// <param name="conNumber">Unit number to get the string for.</param>
        /// <returns>Preapred string with information about the unit and its alarm systems.</returns>
        public string GetAlarmSystemAccessLevelNames(int conNumber)
        {
            DefaultRequest requestBase = new DefaultRequest();
            // The unit number travels as a string in the generic parameter bag.
            requestBase.Parameters.Add("conNumber", new DataClass() { Data = conNumber.ToString() });
            DefaultRequest req = _client.PrepareRequest(requestBase);
            DefaultResponse response = _client.Instance.GetAlarmSystemAccessLevelNames(req);
            _client.VerifyResponse(response, req);
            // The cast throws if the server returns a non-string value in Data.
            return (string)response.Data;
        }

        /// <summary>
        /// Gets drawing image.
        /// </summary>
        /// <param name="drawingId">Drawing id to get the image for.</param>
        /// <returns>Drawing image as byte array.</returns>
        public byte[] GetDrawingBackground(int drawingId)
        {
            DrawingRequest req = _client.PrepareRequest(new DrawingRequest());
            req.DrawingId = drawingId;
            // Marks the request as being for one drawing, so response.Item is read rather than
            // Items.
            req.IsSingleDrawingRequest = true;
            ItemResponse<DrawingTransferObject> response = _client.Instance.GetDrawingBackground(req);
            _client.VerifyResponse(response, req);
            return response.Item.BackgroundImage;
        }

        /// <summary>
        /// Gets drawing item icon
        /// </summary>
        /// <param name="iconId">Icon id to get the image for.</param>
        /// <returns>Drawing item icon data as byte array.</returns>
        public byte[] GetDrawingItemBackground(int iconId)
        {
            DrawingItemIconRequest req = _client.PrepareRequest(new DrawingItemIconRequest());
            req.QueryId = iconId;
            ItemResponse<DrawingItemIconTransferObject> response = _client.Instance.GetDrawingItemBackground(req);
            _client.VerifyResponse(response, req);
            return response.Item.ItemIcon;
        }

        /// <summary>
        /// Gets single drawing by drawing id.
        /// </summary>
        /// <param name="drawingId">Id of the drawing to get.</param>
        /// <returns>Drawing object if found, null otherwise.</returns>
        public DrawingModel GetDrawing(int drawingId)
        {
            DrawingRequest req = _client.PrepareRequest(new DrawingRequest());
            req.DrawingId = drawingId;
            req.IsSingleDrawingRequest = true;
            ItemResponse<DrawingTransferObject> response = _client.Instance.GetDrawing(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item);
        }

        /// <summary>
        /// Asks the server for a copy of an existing drawing; the copy is returned and is not saved
        /// by this call.
        /// </summary>
        public DrawingModel NewDrawingByCopyingDrawing(DrawingModel drawing)
        {
            DrawingRequest req = _client.PrepareRequest(new DrawingRequest());
            // Throws a null reference exception if drawing is null, since there is no argument
            // check here.
            req.DrawingId = drawing.Id;
            req.IsSingleDrawingRequest = true;
            req.ReturnCopyOfDrawing = true;
            ItemResponse<DrawingTransferObject> response = _client.Instance.GetDrawing(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item);
        }


        /// <summary>
        /// Creates new default unselected drawing item.
        /// </summary>
        /// <param name="drawing">Drawing that the item will be used on.</param>
        /// <param name="templateObject">Model object that is used to create the drawing item.</param>
        public DrawingItemModel CreateDrawingItem(DrawingModel drawing, BaseModel templateObject)
        {
            // The exception names "modelObject" although the parameter is templateObject.
            if (templateObject == null)
                throw new ArgumentNullException("modelObject");

            DrawingItemRequest req = _client.PrepareRequest(new DrawingItemRequest());
            // drawing must not be null; it is dereferenced without a check.
            req.CurrentDrawingId = drawing.Id;

            // Only one template field is set, chosen by the first matching type; a type not listed
            // leaves all fields empty and the request still goes to the server.
            if (templateObject is AlarmAreaModel)
                req.AlarmAreaTemplateObject = ProxyDtoMapper.ToDataTransferObject<AlarmAreaTransferObject>(templateObject);
            else if (templateObject is DrawingModel)
                req.DrawingTemplateObject = ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(templateObject);
            else if (templateObject is UnitLiteModel)
                req.UnitLiteTemplateObject = ProxyDtoMapper.ToDataTransferObject<UnitLiteTransferObject>(templateObject);
            else if (templateObject is AlarmSectionModel)
                req.AlarmSectionTemplateObject = ProxyDtoMapper.ToDataTransferObject<AlarmSectionTransferObject>(templateObject);
            else if (templateObject is CameraModel)
                req.CameraTemplateObject = ProxyDtoMapper.ToDataTransferObject<DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems.CameraTransferObject>(templateObject);
            else if (templateObject is AttendanceAreaModel)
                req.AttendanceAreaTemplateObject = ProxyDtoMapper.ToDataTransferObject<AttendanceAreaTransferObject>(templateObject);

            DrawingItemResponse response = _client.Instance.CreateDrawingItem(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<DrawingItemModel>(response.NewDrawingItem);
        }

        /// <summary>
        /// Marks drawing item icon for create in the original implementation.
        /// </summary>
        /// <param name="icon">Drawing item icon to be created.</param>
        public DrawingItemIconModel Create(DrawingItemIconModel icon)
        {
            if (icon == null)
                throw new ArgumentNullException("icon");

            DrawingItemIconRequest req = _client.PrepareRequest(new DrawingItemIconRequest());
            req.IconToSet = ProxyDtoMapper.ToDataTransferObject<DrawingItemIconTransferObject>(icon);
            req.RequestType = DrawingItemIconRequest.DrawingItemIconRequestTypes.SetDrawingItemIcon;
            DrawingItemIconResponse response = _client.Instance.DrawingItemIconMessages(req);
            _client.VerifyResponse(response, req);
            DrawingItemIconModel returnedObject = ProxyDtoMapper.FromDataTransferObject<DrawingItemIconModel>(response.Icon);
            // Both the caller's icon and the returned object carry the new time stamp; the caller
            // may keep either.
            UpdateTimeStamp(icon, returnedObject);
            return returnedObject;
        }

        /// <summary>
        /// Marks drawing item icon for update in the original implementation.
        /// </summary>
        /// <param name="icon">Drawing item icon to be updated.</param>
        public DrawingItemIconModel Update(DrawingItemIconModel icon)
        {
            if (icon == null)
                throw new ArgumentNullException("icon");

            DrawingItemIconRequest req = _client.PrepareRequest(new DrawingItemIconRequest());
            req.IconToSet = ProxyDtoMapper.ToDataTransferObject<DrawingItemIconTransferObject>(icon);
            req.RequestType = DrawingItemIconRequest.DrawingItemIconRequestTypes.SetDrawingItemIcon;
            DrawingItemIconResponse response = _client.Instance.DrawingItemIconMessages(req);
            _client.VerifyResponse(response, req);
            DrawingItemIconModel returnedObject = ProxyDtoMapper.FromDataTransferObject<DrawingItemIconModel>(response.Icon);
            UpdateTimeStamp(icon, returnedObject);
            return returnedObject;
        }

        /// <summary>
        /// Marks drawing item icon for delete in the original implementation.
        /// </summary>
        /// <param name="icon">Drawing item icon to be deleted.</param>
        public void Delete(DrawingItemIconModel icon)
        {
            if (icon == null)
                throw new ArgumentNullException("icon");

            DrawingItemIconRequest req = _client.PrepareRequest(new DrawingItemIconRequest());
            // Only the id is sent for an icon delete, unlike drawing deletes which send the whole
            // object.
            req.QueryId = icon.Id;
            req.RequestType = DrawingItemIconRequest.DrawingItemIconRequestTypes.DeleteDrawingItemIcon;
            DrawingItemIconResponse response = _client.Instance.DrawingItemIconMessages(req);
            _client.VerifyResponse(response, req);
        }

        /// <summary>
        /// Gets all drawing item icons.
        /// </summary>
        /// <returns>All the drawing item icons.</returns>
        public ObservableCollection<DrawingItemIconModel> GetAllDrawingItemIcons()
        {
            DrawingItemIconRequest req = _client.PrepareRequest(new DrawingItemIconRequest());
            req.RequestType = DrawingItemIconRequest.DrawingItemIconRequestTypes.GetDrawingItemIconList;
            DrawingItemIconResponse response = _client.Instance.DrawingItemIconMessages(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingItemIconModel>>(response.Icons);
        }

        /// <summary>
        /// Gets all drawing to unit relations.
        /// </summary>
        /// <returns>All the drawing to unit relations.</returns>
        public ObservableCollection<DrawingUnitRelationModel> GetAllDrawingUnitRelations()
        {
            DrawingUnitRelationRequest req = _client.PrepareRequest(new DrawingUnitRelationRequest());
            req.Action = RequestAction.Get;
                // A request type must be set besides the action, because the same service call
                // serves reads, sets and deletes of relations.
                req.RequestType = DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.GetAllDrawingToUnitMap;
            DrawingUnitRelationResponse response = _client.Instance.DrawingUnitRelations(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingUnitRelationModel>>(response.DrawingUnitRelations);
        }

        /// <summary>
        /// Gets drawing to unit relation.
        /// </summary>
        /// <param name="drawingId">Drawing in the relation.</param>
        /// <param name="unitId">Unit in the relation.</param>
        /// <returns>Drawing to unit relation if found, null otherwise.</returns>
        public DrawingUnitRelationModel GetDrawingUnitRelation(int drawingId, int unitId)
        {
            DrawingUnitRelationRequest req = _client.PrepareRequest(new DrawingUnitRelationRequest());
            req.Action = RequestAction.Get;
            req.RequestType = DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.GetMappingBetweenDrawingAndUnit;
            req.DrawingId = drawingId;
            req.UnitId = unitId;
            DrawingUnitRelationResponse response = _client.Instance.DrawingUnitRelations(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<DrawingUnitRelationModel>(response.DrawingUnitRelation);
        }

        /// <summary>
        /// Gets state windows.
        /// </summary>
        /// <param name="overview">Will the state window contain drawing in overview mode.</param>
        /// <returns>List of state windows for each server.</returns>
        public List<StateWindowTransferObject> GetAllStateWindows(bool overview = false)
        {
            StateWindowRequest req = _client.PrepareRequest(new StateWindowRequest() { OverviewMode = overview });
            StateWindowResponse response = _client.Instance.GetAllStateWindows(req);
            _client.VerifyResponse(response, req);
            // Copies into a new list so callers can change it without touching the response.
            return response.StateWindows.ToList();
        }

        /// <summary>
        /// Upgrades Ingraf state window to a default drawing.
        /// </summary>
        /// <param name="stateWindowId">Id of the state window to upgrade.</param>
        /// <returns>Drawing created by the upgrade.</returns>
        public DrawingModel UpgradeIngrafDrawing(int stateWindowId)
        {
            StateWindowRequest req = _client.PrepareRequest(new StateWindowRequest());
            req.UpgradeStateWindowId = stateWindowId;
            StateWindowResponse response = _client.Instance.UpgradeStateWindow(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Drawing);
        }
 
        #endregion

        #region Sets

        /// <summary>
        /// Sets the mapping between state window (drawing) and unit objects.
        /// </summary>
        /// <param name="relation">Relation object to set.</param>
        /// <returns>Relation object refreshed from the server.</returns>
        public DrawingUnitRelationModel SetDrawingToUnitRelation(DrawingUnitRelationModel relation)
        {
            DrawingUnitRelationRequest req = _client.PrepareRequest(new DrawingUnitRelationRequest());
            req.RequestType = DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.SetMappingBetweenDrawingAndUnit;
            req.DrawingUnitRelationObjectToSet = ProxyDtoMapper.ToDataTransferObject<DrawingUnitRelationTransferObject>(relation);
            // Add is used for setting a relation; the server is told which operation by the
            // request type together with this action.
            req.Action = RequestAction.Add;
            DrawingUnitRelationResponse response = _client.Instance.DrawingUnitRelations(req);
            _client.VerifyResponse(response, req);
            return ProxyDtoMapper.FromDataTransferObject<DrawingUnitRelationModel>(response.DrawingUnitRelation);
        }

        /// <summary>
        /// Deletes the specified mapping between state window (drawing) and unit.
        /// </summary>
        /// <param name="relation">Relation to be deleted.</param>
        public void DeleteDrawingToUnitMap(DrawingUnitRelationModel relation)
        {
            DrawingUnitRelationRequest req = _client.PrepareRequest(new DrawingUnitRelationRequest());
            req.Action = RequestAction.Delete;
            // Delete shares the set request type and differs only by the action.
            req.RequestType = DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.SetMappingBetweenDrawingAndUnit;
            req.DrawingUnitRelationObjectToSet = ProxyDtoMapper.ToDataTransferObject<DrawingUnitRelationTransferObject>(relation);
            DrawingUnitRelationResponse response = _client.Instance.DrawingUnitRelations(req);
            _client.VerifyResponse(response, req);
        }

        /// <summary>
        /// Sends call to webserver and updates all drawings marked with isPublished = true to webserver.
        /// </summary>
        /// <param name="workId">Base number for one publishing work</param>
        public void PublishDrawings(int workId)
        {
            PublishDrawingRequest req = _client.PrepareRequest(new PublishDrawingRequest());
            req.WorkId = workId;
            // The response is not checked here, so a failed publish raises no error in this
            // method.
            _client.Instance.PublishAllDrawings(req);
        }

        #region Publish progess calculation

        /// <summary>
        /// Flag that holds info if there is publishing work running or not.
        /// </summary>
        public bool PublishWorkRunning { get; set; }

        /// <summary>
        /// Event that is used to inform listeners about progress change in publishing drawings.
        /// </summary>
        public event EventHandler<ProgressBarEventArgs> ProgressChangeEvent;

        /// <summary>
        /// Triggers ProgressChangeEvent event.
        /// </summary>
        /// <param name="progressBarShow">Should progress bar be shown when publishing</param>
        /// <param name="progressBarValue">Progress bar progress value</param>
        public void OnProgressChangeEvent(bool progressBarShow, double progressBarValue)
        {
            // Copying the delegate first means a listener removed on another thread between the
            // null check and the call cannot cause a null reference.
            var handler = ProgressChangeEvent;
            if (handler != null)
            {
                handler(this, new ProgressBarEventArgs() { ProgressBarShow = progressBarShow, ProgressBarValue = progressBarValue });
            }
        }

        #endregion

        #endregion

        #region Gets

        /// <summary>
        /// Gets relation status between specified drawing and unit objects.
        /// </summary>
        /// <param name="relation">Relation to check against.</param>
        /// <returns>Relation status.</returns>
        public SystemResources.RelationStatus GetRelationStatus(DrawingUnitRelationModel relation)
        {
            DrawingUnitRelationStatusRequest req = _client.PrepareRequest(new DrawingUnitRelationStatusRequest());
            req.Relation = ProxyDtoMapper.ToDataTransferObject<DrawingUnitRelationTransferObject>(relation);
            DrawingUnitRelationStatusResponse response = _client.Instance.GetRelationStatus(req);
            _client.VerifyResponse(response, req);
            return response.Status;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Updates timestamp of original objects to updated ones.
        /// </summary>
        /// <typeparam name="T">Collection type of objects that are going to be updated.</typeparam>
        /// <param name="originalObjects">Original drawing objects.</param>
        /// <param name="updatedObjects">Updated drawing objects.</param>
        private static void UpdateTimeStamps<T>(IEnumerable<BaseModel> originalObjects, IList<T> updatedObjects) where T : BaseModel
        {
            int i = 0;
            foreach (var originalObject in originalObjects)
            {
                // Throws when updatedObjects has fewer entries than originalObjects; extra updated
                // entries are ignored.
                UpdateTimeStamp(originalObject, updatedObjects[i]);
                i++;
            }
        }

        /// <summary>
        /// Updates timestamp of original object to updated one.
        /// </summary>
        /// <param name="originalObject">Original object before refresh.</param>
        /// <param name="updatedObject">Refreshed object.</param>
        private static void UpdateTimeStamp(BaseModel originalObject, BaseModel updatedObject)
        {
            // Only the time stamp is refreshed; other server-side changes to the object are not
            // copied back to the caller's instance.
            originalObject.ChangedTimeStamp = updatedObject.ChangedTimeStamp;
        }

        #endregion
    }

}
