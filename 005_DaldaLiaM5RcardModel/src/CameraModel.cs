/*
 * Plain data describing one camera and its video system link; no property raises change
 * notifications, and Id drives BaseModel.Equals.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RcardModel
{
    public class CameraModel : BaseModel
    {
        public int Id { get; set;}
        public string Name { get; set; }
        public string CameraId { get; set; }
        public bool IsEnabled { get; set; }
        public int VideoSystemId { get; set; }
        public string Options { get; set; }
        public string URL { get; set; }
    }
}
