/*
 * Wraps an icon choice as a property-grid item. It raises change notification only when a
 * different icon is assigned.
 */
namespace DaldaLia.M5.RcardModel
{
	/// <summary>
	/// Class representing drawingitem icon property
	/// </summary>
	public class DrawingItemIconPropertyModel : PropertyItemModel
	{
		private DrawingItemIconModel _icon;

		public DrawingItemIconPropertyModel() : base(0)
		{
		}

		public bool IsUserAllowedToChangeIcon { get; set; }

		public DrawingItemIconModel Icon
		{
			get { return _icon; }
			set
			{
				// Assigning an equal icon returns early, so bindings are not refreshed again.
				if (_icon == value)
				{
					return;
				}
				_icon = value;
				RaisePropertyChanged(() => Icon);
			}
		}
	}
}
