/*
 * Turns a sequence of drawing transfer objects into an observable collection of drawing models. It
 * copies each drawing's own fields and maps every entry in its Items to the matching item model,
 * chosen by runtime type. ToBusiness is the only public entry point. It hands each item to one
 * private Create method, and those share small helpers that build bool, access-level, time-span,
 * icon and angle property models. All methods are static and keep no shared state, so calls need
 * no particular order.
 */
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
		/// Builds a fresh collection on each call and enumerates drawingObjects once. Each
		/// drawing's items are appended in source order, so the model keeps the transfer ordering.
		/// A null sequence, or a null Items on any drawing, throws when the foreach starts.
		/// </summary>
		public static ObservableCollection<DrawingModel> ToBusiness(IEnumerable<DrawingTransferObject> drawingObjects)
		{
			var result = new ObservableCollection<DrawingModel>();
			foreach (var d in drawingObjects)
			{
				// Only the drawing's scalar fields are copied here. Its items are added one by one
				// in the loop below.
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
				foreach (var item in d.Items)
				{
					// The is checks run top to bottom and the first match wins. A type derived
					// from one of these transfer types is mapped as that base type, so a more
					// specific type must be tested before its base.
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
					
					// A null item fails every is check, as does any type not listed above. Either
					// way model stays null and the exception aborts the whole call, so no partly
					// built collection is returned.
					if (model == null)
					{
						throw new System.NotImplementedException("Drawing item model not found!");
					}
					
					drawing.Items.Add(model);
				}
				// The drawing is added only after all its items are mapped. The result therefore
				// never holds a drawing with a partial item list.
				result.Add(drawing);
			}
			return result;
		}

		/// <summary>
		/// Builds the alarm area item together with a nested AlarmAreaModel copied from
		/// di.AlarmArea, which must not be null. The ObservableCollection constructor copies the
		/// corner points into a new list, and it throws if di.AreaCorners is null. Permission flags
		/// go through CreateBoolProperty, so a missing flag becomes a default model instead of an
		/// error.
		/// </summary>
		private static DrawingAlarmAreaModel CreateAlarmArea(DrawingAlarmAreaTransferObject di)
		{
			var alarmArea = new DrawingAlarmAreaModel()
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

			// UnitLite is the one optional nested object on an alarm area. When it is null, the
			// model's UnitLite keeps whatever default the model gives it.
			if (di.AlarmArea.UnitLite != null)
			{
				alarmArea.AlarmArea.UnitLite = new UnitLiteModel()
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

			return alarmArea;
		}

		/// <summary>
		/// Builds the alarm section item and its nested section, including a new composite id.
		/// di.AlarmSection, its CompositeId, di.IconSize, di.IconDirection and di.AlarmSectionIcon
		/// with its Icon are all dereferenced with no null check. Only the bool flags tolerate
		/// null.
		/// </summary>
		private static DrawingAlarmSectionModel CreateAlarmSection(DrawingAlarmSectionTransferObject di)
		{
			return new DrawingAlarmSectionModel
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
		}

		/// <summary>
		/// Door permissions use two helpers. The block, card/pin and unlock permissions carry a
		/// time span through CreateBoolWithTimeSpanProperty, which has no null guard. The open-type
		/// and lock-as-code permissions only carry an access level and accept null.
		/// </summary>
		private static DrawingDoorModel CreateDoor(DrawingDoorTransferObject di)
		{
			var door = new DrawingDoorModel
			{
				AllowBlockDoor = CreateBoolWithTimeSpanProperty(di.AllowBlockDoor),
				AllowDoorOpenType1 = CreateBoolAccessLevelProperty(di.AllowDoorOpenType1),
				AllowDoorOpenType2 = CreateBoolAccessLevelProperty(di.AllowDoorOpenType2),
				AllowLockDoorAsCode = CreateBoolAccessLevelProperty(di.AllowLockDoorAsCode),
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
			// IconSize and Unit are assigned after the initializer, but nothing else depends on
			// that order. di.IconSize and di.Unit must both be non-null.
			door.IconSize = new DrawingItemIconSizePropertyModel()
			{
				ChangedTimeStamp = di.IconSize.ChangedTimeStamp,
				IconSizeInPercent = di.IconSize.IconSizeInPercent
			};
			door.Unit = new UnitLiteModel()
			{
				ChangedTimeStamp = di.Unit.ChangedTimeStamp,
				UnitId = di.Unit.UnitId, 
				Id = di.Unit.Id,
				Name = di.Unit.Name,
				Position = di.Unit.Position,
				Type = di.Unit.Type,
				CentralUnitConnectionId = di.Unit.CentralUnitConnectionId
			};
			return door;
		}

		/// <summary>
		/// The linked drawing is mapped shallowly: only its header fields are copied and its Items
		/// are not. Links between drawings therefore never recurse back into ToBusiness, even if
		/// two drawings link to each other.
		/// </summary>
		private static DrawingLinkToDrawingModel CreateLink(DrawingLinkToDrawingTransferObject di)
		{
			return new DrawingLinkToDrawingModel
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
			
		}

		/// <summary>
		/// Only the permission flags and corners are set in the initializer. The nested attendance
		/// area and the common item fields are assigned afterwards, and the outcome is the same as
		/// setting them all at once.
		/// </summary>
		private static DrawingAttendanceAreaModel CreateAttendanceArea(DrawingAttendanceAreaTransferObject di)
		{
			var attendanceArea = new DrawingAttendanceAreaModel()
			{
				AllowAdjustCounter = CreateBoolProperty(di.AllowAdjustCounter),
				AllowResetArea = CreateBoolProperty(di.AllowResetArea),
				AllowResetCard = CreateBoolProperty(di.AllowResetCard),
				AllowStopAntiPassback = CreateBoolProperty(di.AllowStopAntiPassback),
				AllowStopCounter = CreateBoolProperty(di.AllowStopCounter),
				AreaCorners = new ObservableCollection<System.Windows.Point>(di.AreaCorners),
			};

			// di.AttendanceArea is dereferenced directly, so a null attendance area throws here.
			attendanceArea.AttendanceArea = new AttendanceAreaModel()
			{
				CentralUnitConnectionId = di.AttendanceArea.CentralUnitConnectionId,
				ChangedTimeStamp = di.AttendanceArea.ChangedTimeStamp,
				Id = di.AttendanceArea.Id,
				Name = di.AttendanceArea.Name,
				Name2 = di.AttendanceArea.Name2,
				ParentAttendanceAreaId = di.AttendanceArea.ParentAttendanceAreaId,
				UnitId = di.AttendanceArea.UnitId
			};

			attendanceArea.ChangedTimeStamp = di.ChangedTimeStamp;
			attendanceArea.Description = di.Description;
			attendanceArea.DrawingId = di.DrawingId;
			attendanceArea.Name = di.Name;
			attendanceArea.ShowNameOnDrawing = CreateBoolProperty(di.ShowNameOnDrawing);
			attendanceArea.LabelX = di.LabelX;
			attendanceArea.LabelY = di.LabelY;
			attendanceArea.X = di.X;
			attendanceArea.Y = di.Y;
			attendanceArea.Id = di.Id;

			return attendanceArea;
		}

		/// <summary>
		/// Same split as the attendance area: two flags in the initializer, the rest assigned
		/// afterwards. di.Camera, di.CameraDirection, di.CameraIcon with its Icon, and di.IconSize
		/// must be non-null.
		/// </summary>
		private static DrawingCameraModel CreateCamera(DrawingCameraTransferObject di)
		{
			var camera = new DrawingCameraModel()
			{
				AllowShowImage = CreateBoolProperty(di.AllowShowImage),
				AllowActivate = CreateBoolProperty(di.AllowActivate),
			};

			camera.Camera = new CameraModel()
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

			camera.AllowInActivate = CreateBoolProperty(di.AllowInActivate);
			camera.AllowHideImage = CreateBoolProperty(di.AllowHideImage);
			camera.CameraDirection = CreateAnglePropertyModel(di.CameraDirection);
			camera.CameraIcon = CreateIconProperty(di.CameraIcon);
			camera.Description = di.Description;
			camera.ChangedTimeStamp = di.ChangedTimeStamp;
			camera.DrawingId = di.DrawingId;
			camera.Name = di.Name;
			camera.ShowIndexOnDrawing = CreateBoolProperty(di.ShowIndexOnDrawing);
			camera.ShowNameOnDrawing = CreateBoolProperty(di.ShowNameOnDrawing);
			camera.X = di.X;
			camera.Y = di.Y;
			camera.Id = di.Id;

			// The icon size is rebuilt as a new model from the percent and timestamp, as it is for
			// doors and alarm sections.
			camera.IconSize = new DrawingItemIconSizePropertyModel()
			{
				IconSizeInPercent = di.IconSize.IconSizeInPercent,
				ChangedTimeStamp = di.IconSize.ChangedTimeStamp
			};

			return camera;
		}


		/// <summary>
		/// Wraps the icon together with the flag that says whether the user may change it. Both ico
		/// and ico.Icon are read directly and must be non-null. The byte content arrives in the
		/// transfer's ItemIcon and is stored on the model's ItemIconByte.
		/// </summary>
		private static DrawingItemIconPropertyModel CreateIconProperty(DrawingItemIconPropertyTransferObject ico)
		{
			return new DrawingItemIconPropertyModel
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
		}

		/// <summary>
		/// Copies the angle and its timestamp. A null ato throws here.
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
		/// A missing flag maps to a BoolPropertyModel built by its parameterless constructor
		/// instead of throwing. Any flag the transfer object leaves out therefore takes the model's
		/// default state.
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
		/// Reads the access-level fields from the plain BoolPropertyTransferObject. A null input
		/// yields a default BoolWithAccessLevelPropertyModel, the same way CreateBoolProperty
		/// handles null.
		/// </summary>
		private static BoolWithAccessLevelPropertyModel CreateBoolAccessLevelProperty(BoolPropertyTransferObject bto)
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
		/// Unlike the two bool helpers, this one has no null check, so a door whose time-span
		/// permission is absent throws here. It copies the activation flag, the time span, whether
		/// the user can shorten it, and the access-level settings.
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
