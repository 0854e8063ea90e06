/*
 * Holds the id and name of a central unit connection, settable only inside this assembly.
 */
namespace DaldaLia.M5.RcardModel
{
	public class CentralUnitConnectionModel : BaseModel
	{
		public int Id { get; internal set; }

		public string Name { get; internal set; }
	}
}
