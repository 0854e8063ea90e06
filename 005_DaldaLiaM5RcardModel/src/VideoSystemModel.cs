
/*
 * Connection settings for one video system, as plain auto-properties with no change notification.
 */
namespace DaldaLia.M5.RcardModel
{
    public class VideoSystemModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public string IpAddress { get; set; }
        public int PortNumber { get; set; }
        public string ConfigurationOptions { get; set; }
    }
}
