/*
 * Holds a camera in a video system: numeric id, a separate camera id string, enabled flag, options
 * and URL; the int constructor sets only Id.
 */
namespace DaldaLia.M5.BusinessObjects.Video
{
    public class Camera : BusinessObject
    {
        public Camera()
        {
        }

        public Camera(int id)
        {
            Id = id;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string CameraId { get; set; }
        public bool IsEnabled { get; set; }
        public int VideoSystemId { get; set; }
        public string Options { get; set; }
        public string URL { get; set; }
    }
}
