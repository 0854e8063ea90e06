// Format of the bytes of a converted drawing or of one of its graphics.
namespace SystemResources
{
    public enum DataFormatType
    {
        Unknown,
        Bmp,
        Jpeg,
        Png,
        Gif,
        Emf,
        Wmf,
        Xaml
    }
}
