/*
 * Models an attendance area on a drawing: an outline as points, a movable label position and
 * boolean property models for a name flag and for operator permissions on counters, the area and
 * cards. Each setter tags the model with a group header and a description text id, and then stores
 * it. AllProperties returns every item with the name flag first. AllCommandProperties returns the
 * permissions in the same order.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Generic;

namespace DaldaLia.M5.RcardModel
{
	/// <summary>
	/// The area model
	/// </summary>
	public class DrawingAttendanceAreaModel : DrawingItemModel
	{
		private BoolPropertyModel _showNameOnDrawing;
		private BoolPropertyModel _allowAdjustCounter;
		private BoolPropertyModel _allowResetArea;
		private BoolPropertyModel _allowResetCard;
		private BoolPropertyModel _allowStopCounter;
		private BoolPropertyModel _allowStopAntiPassback;
		private double _labelX;
		private double _labelY;

		public DrawingAttendanceAreaModel()
		{
			// Created here so the outline collection exists before any points are added.
			AreaCorners = new ObservableCollection<Point>();
		}

		public ObservableCollection<Point> AreaCorners { get; set; }

		public AttendanceAreaModel AttendanceArea { get; set; }

		/// <summary>
		/// The label setters notify on every assignment, even when the value is unchanged.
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

		/// <summary>
		/// Each permission setter uses OperatorCan (58902) as the header, with its own description
		/// id, e.g. 62075 here.
		/// </summary>
		public BoolPropertyModel AllowAdjustCounter
		{
			get { return _allowAdjustCounter; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCan, (int)TextTranslations.AdjustCounter);
				_allowAdjustCounter = value;
			}
		}

		public BoolPropertyModel AllowResetArea
		{
			get { return _allowResetArea; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCan, (int)TextTranslations.AllowResetArea);
				_allowResetArea = value;
			}
		}

		public BoolPropertyModel AllowResetCard
		{
			get { return _allowResetCard; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCan, (int)TextTranslations.AllowResetCard);
				_allowResetCard = value;
			}
		}

		public BoolPropertyModel AllowStopCounter
		{
			get { return _allowStopCounter; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCan, (int)TextTranslations.AllowStopCounter);
				_allowStopCounter = value;
			}
		}

		public BoolPropertyModel AllowStopAntiPassback
		{
			get { return _allowStopAntiPassback; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCan, (int)TextTranslations.AllowStopAntiPassback);
				_allowStopAntiPassback = value;
			}
		}

		/// <summary>
		/// Sits in the Presentation group (58900) with description 58901, apart from the
		/// permissions.
		/// </summary>
		public BoolPropertyModel ShowNameOnDrawing
		{
			get { return _showNameOnDrawing; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int)TextTranslations.ShowNameOnDrawing);
				_showNameOnDrawing = value;
			}
		}

		/// <summary>
		/// Builds a new collection on every read, with the name flag first and then the
		/// permissions.
		/// </summary>
		public override ObservableCollection<PropertyItemModel> AllProperties
		{
			get
			{
				return new ObservableCollection<PropertyItemModel>
				{
					ShowNameOnDrawing,
					AllowAdjustCounter,
					AllowResetArea,
					AllowResetCard,
					AllowStopAntiPassback,
					AllowStopCounter
				};
			}
		}

		/// <summary>
		/// The same permissions, in the same order as AllProperties, without the name flag.
		/// </summary>
		public override List<PropertyItemModel> AllCommandProperties
		{
			get
			{
				return new List<PropertyItemModel>
				{
					AllowAdjustCounter,
					AllowResetArea,
					AllowResetCard,
					AllowStopAntiPassback,
					AllowStopCounter
				};
			}
		}

		/// <summary>
		/// Ids are set explicitly where they jump. AllowResetArea follows AdjustCounter as 62076,
		/// and AllowStopAntiPassback follows AllowStopCounter as 62078.
		/// </summary>
		private enum TextTranslations
		{
			Presentation = 58900,
			ShowNameOnDrawing,
			AdjustCounter = 62075,
			AllowResetArea,
			AllowResetCard = 62035,
			AllowStopCounter = 62077,
			AllowStopAntiPassback,
			OperatorCan = 58902
		}
	}
}
