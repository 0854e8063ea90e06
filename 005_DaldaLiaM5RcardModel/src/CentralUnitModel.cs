/*
 * Holds the id, name and position of a central unit as plain settable properties.
 */
namespace DaldaLia.M5.RcardModel
{
	public class CentralUnitModel : BaseModel
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public string Position { get; set; }
	}
}
