/*
 * Models an alarm section drawn as an icon, with presentation settings (name and address flags,
 * icon, direction, size) and operator permissions for the section. Each setter tags the incoming
 * property model with a group header and a description text id before storing it: presentation
 * items go under Presentation, permissions under OperatorCan. AllProperties returns every item for
 * the property grid, presentation items first. AllCommandProperties returns only the six
 * permissions, in the same order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DaldaLia.M5.RcardModel
{
	/// <summary>
	/// Alarm section
	/// </summary>
	public class DrawingAlarmSectionModel : DrawingItemModel
	{
		/// <summary>
		/// Fields are filled only through their setters, so every stored model already carries its
		/// group and description.
		/// </summary>
		private DrawingItemIconPropertyModel _alarmSectionIcon;
		private BoolPropertyModel _allowIncludeSection;
		private BoolPropertyModel _allowOmitSectionPermanently;
		private BoolPropertyModel _allowOmitSectionResuming;
		private BoolPropertyModel _allowOmitSectionUntilAlarmOn;
		private BoolPropertyModel _allowOmitSectionUntilNextAlarmOn;
		private BoolPropertyModel _allowResetSectionAfterAlarm;
		private AnglePropertyModel _iconDirection;
		private DrawingItemIconSizePropertyModel _iconSize;
		private BoolPropertyModel _showAlarmAddressOnDrawing;
		private BoolPropertyModel _showNameOnDrawing;

		public DrawingAlarmSectionModel()
		{
		}

		/// <summary>
		/// ShowNameOnDrawing and ShowAlarmAddressOnDrawing both go in the Presentation group
		/// (58850), with ids 58851 and 58852.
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

		public BoolPropertyModel ShowAlarmAddressOnDrawing
		{
			get { return _showAlarmAddressOnDrawing; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int)TextTranslations.ShowAlarmAddressOnDrawing);
				_showAlarmAddressOnDrawing = value;
			}
		}

		/// <summary>
		/// A plain property; it gets no labelling and is not part of either property list.
		/// </summary>
		public AlarmSectionModel AlarmSection { get; set; }

		/// <summary>
		/// Each permission setter labels the model under OperatorCan (58862) with its own
		/// description id, e.g. IncludeSection is 58853.
		/// </summary>
		public BoolPropertyModel AllowIncludeSection
		{
			get { return _allowIncludeSection; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.IncludeSection);
				_allowIncludeSection = value;
			}
		}

		public BoolPropertyModel AllowOmitSectionResuming
		{
			get { return _allowOmitSectionResuming; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.OmitSectionResuming);
				_allowOmitSectionResuming = value;
			}
		}

		public BoolPropertyModel AllowOmitSectionPermanently
		{
			get { return _allowOmitSectionPermanently; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.OmitSectionPermanently);
				_allowOmitSectionPermanently = value;
			}
		}

		public BoolPropertyModel AllowOmitSectionUntilAlarmOn
		{
			get { return _allowOmitSectionUntilAlarmOn; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.OmitSectionUntilAlarmOn);
				_allowOmitSectionUntilAlarmOn = value;
			}
		}

		public BoolPropertyModel AllowOmitSectionUntilNextAlarmOn
		{
			get { return _allowOmitSectionUntilNextAlarmOn; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.OmitSectionUntilNextAlarmOn);
				_allowOmitSectionUntilNextAlarmOn = value;
			}
		}

		public BoolPropertyModel AllowResetSectionAfterAlarm
		{
			get { return _allowResetSectionAfterAlarm; }
			set
			{
				SetDescriptionOnOperatorCanGroup(value, TextTranslations.ResetSectionAfterAlarm);
				_allowResetSectionAfterAlarm = value;
			}
		}

		/// <summary>
		/// Icon direction, icon size and icon also use the Presentation group, with ids 58859,
		/// 58860 and 58861.
		/// </summary>
		public AnglePropertyModel IconDirection
		{
			get { return _iconDirection; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int)TextTranslations.IconDirection);
				_iconDirection = value;
			}
		}

		public DrawingItemIconSizePropertyModel IconSize
		{
			get { return _iconSize; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int)TextTranslations.IconSize);
				_iconSize = value;
			}
		}

		public DrawingItemIconPropertyModel AlarmSectionIcon
		{
			get { return _alarmSectionIcon; }
			set
			{
				value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int)TextTranslations.AlarmSectionIcon);
				_alarmSectionIcon = value;
			}
		}

		/// <summary>
		/// Builds a new collection on every read. Its order is the grid order: presentation items,
		/// then reset, include and the four omit permissions.
		/// </summary>
		public override ObservableCollection<PropertyItemModel> AllProperties
		{
			get
			{
				return new ObservableCollection<PropertyItemModel>
				{
					ShowNameOnDrawing,
					ShowAlarmAddressOnDrawing,
					AlarmSectionIcon,
					IconDirection,
					IconSize,
					AllowResetSectionAfterAlarm,
					AllowIncludeSection,
					AllowOmitSectionResuming,
					AllowOmitSectionUntilAlarmOn,
					AllowOmitSectionUntilNextAlarmOn,
					AllowOmitSectionPermanently
				};
			}
		}

		/// <summary>
		/// Has the same six permissions in the same order as the tail of AllProperties.
		/// </summary>
		public override List<PropertyItemModel> AllCommandProperties
		{
			get
			{
				return new List<PropertyItemModel>
				{
					AllowResetSectionAfterAlarm,
					AllowIncludeSection,
					AllowOmitSectionResuming,
					AllowOmitSectionUntilAlarmOn,
					AllowOmitSectionUntilNextAlarmOn,
					AllowOmitSectionPermanently
				};
			}
		}

		/// <summary>
		/// Puts a permission under the shared OperatorCan group header with its description id.
		/// </summary>
		private void SetDescriptionOnOperatorCanGroup(BoolPropertyModel value, TextTranslations description)
		{
			value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCan, (int)description);
		}

		/// <summary>
		/// Text ids for the localized labels. Only the first value is explicit, so each member is
		/// one more than the previous, giving OperatorCan 58862.
		/// </summary>
		private enum TextTranslations
		{
			Presentation = 58850,
			ShowNameOnDrawing,
			ShowAlarmAddressOnDrawing,
			IncludeSection,
			OmitSectionResuming,
			OmitSectionPermanently,
			OmitSectionUntilAlarmOn,
			OmitSectionUntilNextAlarmOn,
			ResetSectionAfterAlarm,
			IconDirection,
			IconSize,
			AlarmSectionIcon,
			OperatorCan
		}
	}
}
