using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DaldaLia.M5.ImageToolkit
{
    /// <summary>
    /// Turns images into bytes and back for transfer to and from the service. Images are stored as
    /// PNG, the same format the client models use for their image bytes.
    /// </summary>
    public static class ImageSerializer
    {
        /// <summary>
        /// PNG bytes of the image; null for a null image.
        /// </summary>
        public static byte[] ToByteArray(Image image)
        {
            if (image == null)
                return null;
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The image held in the bytes; null for null or empty bytes. The stream is left open
        /// because GDI+ reads from it for the image's lifetime.
        /// </summary>
        public static Image FromByteArray(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return null;
            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}
