// Tells whether a unit I/O point is an input or an output.
namespace SystemResources.Unit
{
    public enum InputOutputType
    {
        Input,
        Output
    }
}
