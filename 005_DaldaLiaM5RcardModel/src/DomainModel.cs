/*
 * Holds a domain's id, settable only inside this assembly, and a name that notifies bindings
 * whenever it changes.
 */
namespace DaldaLia.M5.RcardModel
{
	public class DomainModel : BaseModel
	{
		private string _name;

		public int Id { get; internal set; }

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
	}
}
