/*
 * Models an alarm area placed on a drawing: the area outline as a point collection, a movable
 * label position, and a set of boolean property models that decide what an operator may do with
 * the area. Each permission setter tags the incoming property model with a group header and a
 * description text id before storing it, so the property grid can show it under a shared group.
 * AllProperties feeds the full grid with the presentation flag first. AllCommandProperties returns
 * only the operator permissions, in the same order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace DaldaLia.M5.RcardModel
{
	/// <summary>
	/// Alarm area model
	/// </summary>
	public class DrawingAlarmAreaModel : DrawingItemModel
	{
		/// <summary>
		/// Each permission field is filled only through its property setter, which labels the model
		/// before storing it.
		/// </summary>
		private BoolPropertyModel _allowResetAlarmAreas;
		private BoolPropertyModel _allowResetAlarmSections;
		private BoolPropertyModel _allowSilenceAllSirens;
		private BoolPropertyModel _allowSilenceFireAlarmSirens;
		private BoolPropertyModel _allowSilenceIndoorOutdoorSirens;
		private BoolPropertyModel _allowSwitchToNormalOperationMode;
		private BoolPropertyModel _allowSwitchToNormalOrServiceOperationMode;
		private BoolPropertyModel _allowSwitchToNormalOrWalkTestOperationMode;
		private BoolPropertyModel _allowTurnAlarmOff;
		private BoolPropertyModel _allowTurnAlarmOn;
		private BoolPropertyModel _allowTurnEntrenceSignalOff;
		private BoolPropertyModel _allowTurnEntrenceSignalOn;
		/// <summary>
		/// Label coordinates are independent of AreaCorners; setting them never changes the
		/// outline.
		/// </summary>
		private double _labelX;
		private double _labelY;
		private BoolPropertyModel _showNameOnDrawing;

		public DrawingAlarmAreaModel()
		{
			// Created here so AreaCorners is non-null right after construction and points can be
			// added at once.
			AreaCorners = new ObservableCollection<Point>();
		}

		public AlarmAreaModel AlarmArea { get; set; }

		/// <summary>
		/// Unlike most setters in this namespace, the label setters notify even when the value is
		/// unchanged.
		/// </summary>
		public double LabelX
		{
			get { return _labelX; }
			set
			{
				_labelX = value;
				RaisePropertyChanged(() => LabelX);
			}
		}

		public double LabelY
		{
			get { return _labelY; }
			set
			{
				_labelY = value;
				RaisePropertyChanged(() => LabelY);
			}
		}

		public ObservableCollection<Point> AreaCorners { get; set; }

		/// <summary>
		/// Each permission setter below labels the model first and then stores it; none of them
		/// raise change notification.
		/// </summary>
		public BoolPropertyModel AllowTurnAlarmOn
		{
			get { return _allowTurnAlarmOn; }
			set
			{
				// Labels the model with the OperatorCan group header (58814) and description
				// 58800.
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.EnableAlarmArea);
				_allowTurnAlarmOn = value;
			}
		}

		public BoolPropertyModel AllowTurnAlarmOff
		{
			get { return _allowTurnAlarmOff; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.DisableAlarmArea);
				_allowTurnAlarmOff = value;
			}
		}

		public BoolPropertyModel AllowResetAlarmAreas
		{
			get { return _allowResetAlarmAreas; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.ResetAlarmArea);
				_allowResetAlarmAreas = value;
			}
		}

		public BoolPropertyModel AllowResetAlarmSections
		{
			get { return _allowResetAlarmSections; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.ResetAlarmSections);
				_allowResetAlarmSections = value;
			}
		}

		public BoolPropertyModel AllowSwitchToNormalOperationMode
		{
			get { return _allowSwitchToNormalOperationMode; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.ActivateNormalState);
				_allowSwitchToNormalOperationMode = value;
			}
		}

		public BoolPropertyModel AllowSwitchToNormalOrWalkTestOperationMode
		{
			get { return _allowSwitchToNormalOrWalkTestOperationMode; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.ActivateNormalStateAndWalkTest);
				_allowSwitchToNormalOrWalkTestOperationMode = value;
			}
		}

		public BoolPropertyModel AllowSwitchToNormalOrServiceOperationMode
		{
			get { return _allowSwitchToNormalOrServiceOperationMode; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.ActivateServiceAndNormalState);
				_allowSwitchToNormalOrServiceOperationMode = value;
			}
		}

		public BoolPropertyModel AllowSilenceAllSirens
		{
			get { return _allowSilenceAllSirens; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.SupressAllSirens);
				_allowSilenceAllSirens = value;
			}
		}

		public BoolPropertyModel AllowSilenceIndoorOutdoorSirens
		{
			get { return _allowSilenceIndoorOutdoorSirens; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.SuppressInAndOutDoorSirens);
				_allowSilenceIndoorOutdoorSirens = value;
			}
		}

		public BoolPropertyModel AllowSilenceFireAlarmSirens
		{
			get { return _allowSilenceFireAlarmSirens; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.SuppressFireAlarmSirens);
				_allowSilenceFireAlarmSirens = value;
			}
		}

		public BoolPropertyModel AllowTurnEntrenceSignalOn
		{
			get { return _allowTurnEntrenceSignalOn; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.ActivateDoorBell);
				_allowTurnEntrenceSignalOn = value;
			}
		}

		public BoolPropertyModel AllowTurnEntrenceSignalOff
		{
			get { return _allowTurnEntrenceSignalOff; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.DeactivateDoorBell);
				_allowTurnEntrenceSignalOff = value;
			}
		}

		public BoolPropertyModel ShowNameOnDrawing
		{
			get { return _showNameOnDrawing; }
			set
			{
				// Uses the Presentation group header (58813), so this flag sits apart from the
				// operator permissions in the grid.
				value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int)TextTranslations.ShowNameOnDrawing);
				_showNameOnDrawing = value;
			}
		}

		/// <summary>
		/// Builds a new collection on every read, so changing the returned collection leaves the
		/// model's properties unchanged.
		/// </summary>
		public override ObservableCollection<PropertyItemModel> AllProperties
		{
			get
			{
				return new ObservableCollection<PropertyItemModel>
				{
					ShowNameOnDrawing,
					AllowTurnAlarmOn,
					AllowTurnAlarmOff,
					AllowResetAlarmAreas,
					AllowResetAlarmSections,
					AllowSwitchToNormalOperationMode,
					AllowSwitchToNormalOrWalkTestOperationMode,
					AllowSwitchToNormalOrServiceOperationMode,
					AllowSilenceAllSirens,
					AllowSilenceIndoorOutdoorSirens,
					AllowSilenceFireAlarmSirens,
					AllowTurnEntrenceSignalOn,
					AllowTurnEntrenceSignalOff
				};
			}
		}

		/// <summary>
		/// Lists the same permissions as AllProperties in the same order, leaving out
		/// ShowNameOnDrawing.
		/// </summary>
		public override List<PropertyItemModel> AllCommandProperties
		{
			get
			{
				return new List<PropertyItemModel>
				{
					AllowTurnAlarmOn,
					AllowTurnAlarmOff,
					AllowResetAlarmAreas,
					AllowResetAlarmSections,
					AllowSwitchToNormalOperationMode,
					AllowSwitchToNormalOrWalkTestOperationMode,
					AllowSwitchToNormalOrServiceOperationMode,
					AllowSilenceAllSirens,
					AllowSilenceIndoorOutdoorSirens,
					AllowSilenceFireAlarmSirens,
					AllowTurnEntrenceSignalOn,
					AllowTurnEntrenceSignalOff
				};
			}
		}

		/// <summary>
		/// Puts the property model under the shared OperatorCan group header with the given
		/// description id.
		/// </summary>
		private void SetDescriptionOnOperatorCanGroup(BoolPropertyModel value, TextTranslations description)
		{
			value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCan, (int)description);
		}

		/// <summary>
		/// Text ids for the localized labels. Members after the first count up by one, e.g.
		/// DisableAlarmArea is 58801 and OperatorCan is 58814.
		/// </summary>
		private enum TextTranslations
		{
			EnableAlarmArea = 58800,
			DisableAlarmArea,
			ResetAlarmArea,
			ResetAlarmSections,
			ActivateNormalState,
			ActivateNormalStateAndWalkTest,
			ActivateServiceAndNormalState,
			SupressAllSirens,
			SuppressInAndOutDoorSirens,
			SuppressFireAlarmSirens,
			ActivateDoorBell,
			DeactivateDoorBell,
			ShowNameOnDrawing,
			Presentation,
			OperatorCan
		}
	}
}
