using System;
using System.Drawing;
using AutoMapper;
using DaldaLia.M5.ImageToolkit;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Converter for converting image to byte array.
    /// </summary>
    public class ImageTypeConverter : ITypeConverter<Image, byte[]>
    {
        /// <summary>
        /// Hands the image to the shared serializer so images map to byte arrays during object
        /// mapping.
        /// </summary>
        public byte[] Convert(ResolutionContext context)
        {
            return ImageSerializer.ToByteArray((Image)context.SourceValue);
        }
    }
}
