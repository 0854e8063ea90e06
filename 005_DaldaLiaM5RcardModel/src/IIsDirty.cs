/*
 * Lets a type report whether it differs from a given original instance.
 */
namespace DaldaLia.M5.RcardModel
{
    public interface IIsDirty<T>
    {
        bool IsDirty(T original);
    }
}
