using System.Collections.Generic;
using System.Collections.ObjectModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using System;


namespace DaldaLia.M5.RcardService.Proxy
{
	public class ProxyRControlDtoMapper
	{	
		/// <summary>
		/// Converts each drawing and its items into client models, keeping input order for both
		/// drawings and items. An empty input gives an empty collection, and a null input throws
		/// when enumerated.
		/// </summary>
		public static ObservableCollection<DrawingModel> ToBusiness(IEnumerable<DrawingTransferObject> drawingObjects)
		{
			var result = new ObservableCollection<DrawingModel>();
			foreach (var d in drawingObjects)
			{
				DrawingModel drawing = new DrawingModel
				{
					Id = d.Id,
					BackgroundImageBytes = d.BackgroundImage,
					ChangedTimeStamp = d.ChangedTimeStamp,
					Description = d.Description,
					Name = d.Name,
					ParentModelId = d.ParentModelId,
					OperationalModeRequiresPassword = d.OperationalModeRequiresPassword,
					ShowInRcontrol = d.ShowInRcontrol,
					ZoomLevel = d.ZoomLevel,
				};
				// Items are assumed non-null: a null item fails every type check and ends in the
				// exception below.
				foreach (var item in d.Items)
				{
					DrawingItemModel model = null;
					if (item is DrawingAlarmAreaTransferObject)
					{
						model = CreateAlarmArea(item as DrawingAlarmAreaTransferObject);
					}
					else if (item is DrawingAlarmSectionTransferObject)
					{
						model = CreateAlarmSection(item as DrawingAlarmSectionTransferObject);
					}
					else if (item is DrawingDoorTransferObject)
					{
						model = CreateDoor(item as DrawingDoorTransferObject);
					}
					else if (item is DrawingLinkToDrawingTransferObject)
					{
						model = CreateLink(item as DrawingLinkToDrawingTransferObject);
					}
					else if (item is DrawingAttendanceAreaTransferObject)
					{
						model = CreateAttendanceArea(item as DrawingAttendanceAreaTransferObject);
					}
					else if (item is DrawingCameraTransferObject)
					{
						model = CreateCamera(item as DrawingCameraTransferObject);
					}
					
					// Any item whose runtime type matches none of the six checks leaves model
					// null. The throw then aborts the whole conversion, so the caller gets no
					// drawings at all rather than a list missing that item.
					if (model == null)
					{
						throw new System.NotImplementedException("Drawing item model not found!");
					}
					
					drawing.Items.Add(model);
				}
				result.Add(drawing);
			}
			return result;
		}

		/// <summary>
		/// Maps an alarm area item with its operator permissions, outline corners and label
		/// position. All permission flags go through CreateBoolProperty, so missing ones become
		/// defaults.
		/// </summary>
		private static DrawingAlarmAreaModel CreateAlarmArea(DrawingAlarmAreaTransferObject di)
		{
			var dai = new DrawingAlarmAreaModel()
			{
				AlarmArea = new AlarmAreaModel()
				{
					CentralUnitConnectionId = di.AlarmArea.CentralUnitConnectionId,
					ChangedTimeStamp = di.AlarmArea.ChangedTimeStamp,
					Id = di.AlarmArea.Id,
					Name = di.AlarmArea.Name,
					Name2 = di.AlarmArea.Name2,
					UnitId = di.AlarmArea.UnitId,
				},
				AllowTurnAlarmOff = CreateBoolProperty(di.AllowTurnAlarmOff),
				AllowResetAlarmAreas = CreateBoolProperty(di.AllowResetAlarmAreas),
				AllowResetAlarmSections = CreateBoolProperty(di.AllowResetAlarmSections),
				AllowSilenceAllSirens = CreateBoolProperty(di.AllowSilenceAllSirens),
				AllowSilenceFireAlarmSirens = CreateBoolProperty(di.AllowSilenceFireAlarmSirens),
				AllowSilenceIndoorOutdoorSirens = CreateBoolProperty(di.AllowSilenceIndoorOutdoorSirens),
				AllowSwitchToNormalOperationMode = CreateBoolProperty(di.AllowSwitchToNormalOperationMode),
				AllowSwitchToNormalOrServiceOperationMode = CreateBoolProperty(di.AllowSwitchToNormalOrServiceOperationMode),
				AllowSwitchToNormalOrWalkTestOperationMode = CreateBoolProperty(di.AllowSwitchToNormalOrWalkTestOperationMode),
				AllowTurnAlarmOn = CreateBoolProperty(di.AllowTurnAlarmOn),
				AllowTurnEntrenceSignalOff = CreateBoolProperty(di.AllowTurnEntrenceSignalOff),
				AllowTurnEntrenceSignalOn = CreateBoolProperty(di.AllowTurnEntrenceSignalOn),
				AreaCorners = new ObservableCollection<System.Windows.Point>(di.AreaCorners),
				ChangedTimeStamp = di.ChangedTimeStamp,
				ShowNameOnDrawing = CreateBoolProperty(di.ShowNameOnDrawing),

				Description = di.Description,
				DrawingId = di.DrawingId,
				Name = di.Name,
				LabelX = di.LabelX,
				LabelY = di.LabelY,
				X = di.X,
				Y = di.Y,
				Id = di.Id,
			};

			// UnitLite may be absent on an alarm area, so it is only built when present and
			// otherwise stays at whatever the model's default is. The nested AlarmArea itself is
			// read without a check and must be non-null.
			if (di.AlarmArea.UnitLite != null)
			{
				dai.AlarmArea.UnitLite = new UnitLiteModel()
				{
					CentralUnitConnectionId = di.AlarmArea.UnitLite.CentralUnitConnectionId,
					ChangedTimeStamp = di.AlarmArea.UnitLite.ChangedTimeStamp,
					Id = di.AlarmArea.UnitLite.Id,
					Name = di.AlarmArea.UnitLite.Name,
					Position = di.AlarmArea.UnitLite.Position,
					Type = di.AlarmArea.UnitLite.Type,
					UnitId = di.AlarmArea.UnitLite.UnitId,
				};
			}

			return dai;
		}

		/// <summary>
		/// The nested AlarmSection, its CompositeId, IconSize, AlarmSectionIcon and IconDirection
		/// are all read without null checks and must be supplied by the service.
		/// </summary>
		private static DrawingAlarmSectionModel CreateAlarmSection(DrawingAlarmSectionTransferObject di)
		{
			var das = new DrawingAlarmSectionModel
			{
				AlarmSection = new AlarmSectionModel
				{
					AlarmAddress = di.AlarmSection.AlarmAddress,
					ChangedTimeStamp = di.AlarmSection.ChangedTimeStamp,
					CentralUnitConnectionId = di.AlarmSection.CentralUnitConnectionId,
					CompositeId = new AlarmSectionCompositeIdModel
					{
						AlarmAreaId = di.AlarmSection.CompositeId.AlarmAreaId,
						ChangedTimeStamp = di.AlarmSection.CompositeId.ChangedTimeStamp,
						InputOrOutput = di.AlarmSection.CompositeId.InputOrOutput,
						UnitId = di.AlarmSection.CompositeId.UnitId,
						UnitInputOutputNumber = di.AlarmSection.CompositeId.UnitInputOutputNumber
					},
					IconId = di.AlarmSection.IconId,
					InputPortNumber = di.AlarmSection.InputPortNumber,
					IsVirtualConnection = di.AlarmSection.IsVirtualConnection,
					Name = di.AlarmSection.Name,
					TypeName = di.AlarmSection.TypeName,
					UnitId = di.AlarmSection.UnitId,
					UnitName = di.AlarmSection.UnitName,
					UnitPosition = di.AlarmSection.UnitPosition
				},
				ChangedTimeStamp = di.ChangedTimeStamp,
				Description = di.Description,
				DrawingId = di.DrawingId,
				Name = di.Name,
				AllowIncludeSection = CreateBoolProperty(di.AllowIncludeSection),
				AllowOmitSectionPermanently = CreateBoolProperty(di.AllowOmitSectionPermanently),
				AllowOmitSectionResuming = CreateBoolProperty(di.AllowOmitSectionResuming),
				AllowOmitSectionUntilAlarmOn = CreateBoolProperty(di.AllowOmitSectionUntilAlarmOn),
				AllowOmitSectionUntilNextAlarmOn = CreateBoolProperty(di.AllowOmitSectionUntilNextAlarmOn),
				AllowResetSectionAfterAlarm = CreateBoolProperty(di.AllowResetSectionAfterAlarm),
				ShowAlarmAddressOnDrawing = CreateBoolProperty(di.ShowAlarmAddressOnDrawing),

				AlarmSectionIcon = CreateIconProperty(di.AlarmSectionIcon),
				IconSize = new DrawingItemIconSizePropertyModel()
				{
					ChangedTimeStamp = di.IconSize.ChangedTimeStamp,
					IconSizeInPercent = di.IconSize.IconSizeInPercent
				},

				ShowNameOnDrawing = CreateBoolProperty(di.ShowNameOnDrawing),
				IconDirection = CreateAnglePropertyModel(di.IconDirection),

				X = di.X,
				Y = di.Y,
				Id = di.Id
			};
			return das;
		}

		/// <summary>
		/// Door open and lock-as-code permissions carry an access level, while block, unlock and
		/// card/PIN mode permissions also carry a time span. They go through different helpers, and
		/// the time-span ones tolerate no null.
		/// </summary>
		private static DrawingDoorModel CreateDoor(DrawingDoorTransferObject di)
		{
			var dd = new DrawingDoorModel
			{
				AllowBlockDoor = CreateBoolWithTimeSpanProperty(di.AllowBlockDoor),
				AllowDoorOpenType1 = CreateBoolAccellLevelProperty(di.AllowDoorOpenType1),
				AllowDoorOpenType2 = CreateBoolAccellLevelProperty(di.AllowDoorOpenType2),
				AllowLockDoorAsCode = CreateBoolAccellLevelProperty(di.AllowLockDoorAsCode),
				AllowSetCardAndPinOnDoor = CreateBoolWithTimeSpanProperty(di.AllowSetCardAndPinOnDoor),
				AllowSetCardOnlyOnDoor = CreateBoolWithTimeSpanProperty(di.AllowSetCardOnlyOnDoor),
				AllowSetPinOnlyOnDoor = CreateBoolWithTimeSpanProperty(di.AllowSetPinOnlyOnDoor),
				AllowUnlockDoor = CreateBoolWithTimeSpanProperty(di.AllowUnlockDoor),
				AllowUnlockDoorAsTimeCode = CreateBoolWithTimeSpanProperty(di.AllowUnlockDoorAsTimeCode),
				ChangedTimeStamp = di.ChangedTimeStamp,
				ClosedIcon = CreateIconProperty(di.ClosedICon),
				OpenedIcon = CreateIconProperty(di.OpenedIcon),
				Description = di.Description,
				DrawingId = di.DrawingId,
				Name = di.Name,
				ShowNameOnDrawing = CreateBoolProperty(di.ShowNameOnDrawing),
				ShowPosOnDrawing = CreateBoolProperty(di.ShowPosOnDrawing),

				X = di.X,
				Y = di.Y,
				Id = di.Id	
			};
			// IconSize and Unit are read after the initializer, so a null in either throws only
			// after the rest of the door has been mapped. The partial model is discarded in that
			// case.
			dd.IconSize = new DrawingItemIconSizePropertyModel()
			{
				ChangedTimeStamp = di.IconSize.ChangedTimeStamp,
				IconSizeInPercent = di.IconSize.IconSizeInPercent
			};
			dd.Unit = new UnitLiteModel()
			{
				ChangedTimeStamp = di.Unit.ChangedTimeStamp,
				UnitId = di.Unit.UnitId, 
				Id = di.Unit.Id,
				Name = di.Unit.Name,
				Position = di.Unit.Position,
				Type = di.Unit.Type,
				CentralUnitConnectionId = di.Unit.CentralUnitConnectionId
			};
			return dd;
		}

		private static DrawingLinkToDrawingModel CreateLink(DrawingLinkToDrawingTransferObject di)
		{
			var dltd = new DrawingLinkToDrawingModel
			{
				AllowAlarmToContinueInLinksToDrawing = CreateBoolProperty(di.AllowAlarmToContinueInLinksToDrawing),
				AreaCorners = new ObservableCollection<System.Windows.Point>(di.AreaCorners),
				ChangedTimeStamp = di.ChangedTimeStamp,
				Description = di.Description,
				DrawingId = di.DrawingId,
				Name = di.Name,
				ReferencedDrawing = new DrawingModel
				{
					BackgroundImageBytes = di.ReferencedDrawing.BackgroundImage,
					ChangedTimeStamp = di.ReferencedDrawing.ChangedTimeStamp,
					Description = di.ReferencedDrawing.Description,
					Name = di.ReferencedDrawing.Name,
					Id = di.ReferencedDrawing.Id,
					OperationalModeRequiresPassword = di.ReferencedDrawing.OperationalModeRequiresPassword,
					ParentModelId = di.ReferencedDrawing.ParentModelId,
					ShowInRcontrol = di.ReferencedDrawing.ShowInRcontrol,
					ZoomLevel = di.ReferencedDrawing.ZoomLevel
				},
				ShowNameOnDrawing = CreateBoolProperty(di.ShowNameOnDrawing),
				LabelX = di.LabelX,
				LabelY = di.LabelY,
				X = di.X,
				Y = di.Y,
				Id = di.Id
			};
			return dltd;
			
		}

		/// <summary>
		/// Maps an attendance area. Permission flags are set first, then the nested AttendanceArea,
		/// which is read without a null check, and then the common drawing-item fields.
		/// </summary>
		private static DrawingAttendanceAreaModel CreateAttendanceArea(DrawingAttendanceAreaTransferObject di)
		{
			var dAttAreaMod = new DrawingAttendanceAreaModel()
			{
				AllowAdjustCounter = CreateBoolProperty(di.AllowAdjustCounter),
				AllowResetArea = CreateBoolProperty(di.AllowResetArea),
				AllowResetCard = CreateBoolProperty(di.AllowResetCard),
				AllowStopAntiPassback = CreateBoolProperty(di.AllowStopAntiPassback),
				AllowStopCounter = CreateBoolProperty(di.AllowStopCounter),
				AreaCorners = new ObservableCollection<System.Windows.Point>(di.AreaCorners),
			};

			dAttAreaMod.AttendanceArea = new AttendanceAreaModel()
			{
				CentralUnitConnectionId = di.AttendanceArea.CentralUnitConnectionId,
				ChangedTimeStamp = di.AttendanceArea.ChangedTimeStamp,
				Id = di.AttendanceArea.Id,
				Name = di.AttendanceArea.Name,
				Name2 = di.AttendanceArea.Name2,
				ParentAttendanceAreaId = di.AttendanceArea.ParentAttendanceAreaId,
				UnitId = di.AttendanceArea.UnitId
			};

			dAttAreaMod.ChangedTimeStamp = di.ChangedTimeStamp;
			dAttAreaMod.Description = di.Description;
			dAttAreaMod.DrawingId = di.DrawingId;
			dAttAreaMod.Name = di.Name;
			dAttAreaMod.ShowNameOnDrawing = CreateBoolProperty(di.ShowNameOnDrawing);
			dAttAreaMod.LabelX = di.LabelX;
			dAttAreaMod.LabelY = di.LabelY;
			dAttAreaMod.X = di.X;
			dAttAreaMod.Y = di.Y;
			dAttAreaMod.Id = di.Id;

			return dAttAreaMod;
		}

		/// <summary>
		/// Maps a camera. The Camera, CameraDirection, CameraIcon and IconSize objects must all be
		/// present, because none of them is checked for null.
		/// </summary>
		private static DrawingCameraModel CreateCamera(DrawingCameraTransferObject di)
		{
			var dCamMod = new DrawingCameraModel()
			{
				AllowShowImage = CreateBoolProperty(di.AllowShowImage),
				AllowActivate = CreateBoolProperty(di.AllowActivate),
			};

			dCamMod.Camera = new CameraModel()
			{
				CameraId = di.Camera.CameraId,
				ChangedTimeStamp = di.Camera.ChangedTimeStamp,
				Id = di.Camera.Id,
				IsEnabled = di.Camera.IsEnabled,
				Name = di.Camera.Name,
				VideoSystemId = di.Camera.VideoSystemId,
				Options = di.Camera.Options,
				URL = di.Camera.URL
			};

			dCamMod.AllowInActivate = CreateBoolProperty(di.AllowInActivate);
			dCamMod.AllowHideImage = CreateBoolProperty(di.AllowHideImage);
			dCamMod.CameraDirection = CreateAnglePropertyModel(di.CameraDirection);
			dCamMod.CameraIcon = CreateIconProperty(di.CameraIcon);
			dCamMod.Description = di.Description;
			dCamMod.ChangedTimeStamp = di.ChangedTimeStamp;
			dCamMod.DrawingId = di.DrawingId;
			dCamMod.Name = di.Name;
			dCamMod.ShowIndexOnDrawing = CreateBoolProperty(di.ShowIndexOnDrawing);
			dCamMod.ShowNameOnDrawing = CreateBoolProperty(di.ShowNameOnDrawing);
			dCamMod.X = di.X;
			dCamMod.Y = di.Y;
			dCamMod.Id = di.Id;

			dCamMod.IconSize = new DrawingItemIconSizePropertyModel()
			{
				IconSizeInPercent = di.IconSize.IconSizeInPercent,
				ChangedTimeStamp = di.IconSize.ChangedTimeStamp
			};

			return dCamMod;
		}


		/// <summary>
		/// Both the property and its nested Icon are read directly, so a missing icon on any door,
		/// section or camera throws. The icon bytes are assigned as given.
		/// </summary>
		private static DrawingItemIconPropertyModel CreateIconProperty(DrawingItemIconPropertyTransferObject ico)
		{
			var icPr = new DrawingItemIconPropertyModel
			{
				ChangedTimeStamp = ico.ChangedTimeStamp,
				IsUserAllowedToChangeIcon = ico.IsUserAllowedToChangeIcon,
				Icon = new DrawingItemIconModel
				{
					ChangedTimeStamp = ico.Icon.ChangedTimeStamp,
					Description = ico.Icon.Description,
					Id = ico.Icon.Id,
					ItemIconByte = ico.Icon.ItemIcon,
					Name = ico.Icon.Name,
					ReadOnly = ico.Icon.ReadOnly
				}
			};

			return icPr;
		}

		/// <summary>
		/// Copies a direction angle unchanged. No range or unit conversion is applied here.
		/// </summary>
		private static AnglePropertyModel CreateAnglePropertyModel(AnglePropertyTransferObject ato)
		{
			return new AnglePropertyModel
			{
				Angle = ato.Angle,
				ChangedTimeStamp = ato.ChangedTimeStamp				
			};
		}

		/// <summary>
		/// A missing flag from the service becomes a default BoolPropertyModel instead of null, so
		/// the model always has an object for every flag mapped through here.
		/// </summary>
		private static BoolPropertyModel CreateBoolProperty(BoolPropertyTransferObject bto)
		{
			if (bto == null)
			{
				return new BoolPropertyModel();
			}
			
			return new BoolPropertyModel
			{
				ChangedTimeStamp = bto.ChangedTimeStamp,
				IsActivated = bto.IsActivated
			};
		}

		/// <summary>
		/// Same null rule as CreateBoolProperty. In addition to the activation state, this carries
		/// the access-level fields that door open and lock permissions need.
		/// </summary>
		private static BoolWithAccessLevelPropertyModel CreateBoolAccellLevelProperty(BoolPropertyTransferObject bto)
		{
			if (bto == null)
			{
				return new BoolWithAccessLevelPropertyModel();
			}

			return new BoolWithAccessLevelPropertyModel
			{
				ChangedTimeStamp = bto.ChangedTimeStamp,
				IsActivated = bto.IsActivated,
				IsAccessLevelSecurity = bto.IsAccessLevelSecurity,
				AccessLevel = bto.AccessLevel
			};
		}

		/// <summary>
		/// Unlike the two bool helpers there is no null branch here. Every time-span permission
		/// passed in must be present, or the first property read throws a NullReferenceException.
		/// </summary>
		private static BoolWithTimeSpanPropertyModel CreateBoolWithTimeSpanProperty(BoolWithTimeSpanPropertyTransferObject bto)
		{
			return new BoolWithTimeSpanPropertyModel
			{
				ChangedTimeStamp = bto.ChangedTimeStamp,
				IsActivated = bto.IsActivated,

				TimeSpan = bto.TimeSpan,
				UserCanShortenTimeSpan = bto.UserCanShortenTimeSpan,

				IsAccessLevelSecurity = bto.IsAccessLevelSecurity,
				AccessLevel = bto.AccessLevel
			};
		}
	}
}
