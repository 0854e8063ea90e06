/*
 * Carries one flag telling whether an item has children.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class ChildRelation : BusinessObject
    {
        public bool HasChildren { get; set; }
    }
}
