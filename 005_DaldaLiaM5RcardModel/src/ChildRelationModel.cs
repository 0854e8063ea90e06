/*
 * Holds one flag telling whether an item has children beneath it.
 */
namespace DaldaLia.M5.RcardModel
{
	public class ChildRelationModel : BaseModel
	{
		public bool HasChildren { get; set; }
	}
}
