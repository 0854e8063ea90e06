using System;
using System.Drawing;
using AutoMapper;
using DaldaLia.M5.ImageToolkit;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Converter for converting byte array to image.
    /// </summary>
    public class ByteTypeConverter : ITypeConverter<byte[], Image>
    {
        /// <summary>
        /// Hands the bytes to the shared serializer so byte arrays map to images during object
        /// mapping.
        /// </summary>
        public Image Convert(ResolutionContext context)
        {
            return ImageSerializer.FromByteArray((byte[])context.SourceValue);
        }
    }
}
