/*
 * Holds a system name as a plain auto-property with no change notification.
 */
namespace DaldaLia.M5.RcardModel
{
    public class RcardSystemModel : BaseModel
    {
        public string SystemName { get; set; }
    }
}
