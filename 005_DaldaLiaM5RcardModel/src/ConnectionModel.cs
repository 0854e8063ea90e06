/*
 * Describes a connection by id, type and root unit. Only Name raises change notification, and only
 * when its value actually changes.
 */
namespace DaldaLia.M5.RcardModel
{
	public class ConnectionModel : BaseModel
	{
		private string _name;

		public int Id { get; set; }

		public string Name
		{
			get { return _name; }
			set
			{
				if (_name == value)
				{
					return;
				}
				_name = value;
				RaisePropertyChanged(() => Name);
			}
		}

		public int Type { get; set; }

		public UnitModel RootUnit { get; set; }
	}
}
