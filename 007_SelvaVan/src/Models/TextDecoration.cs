/*
 * Combinable text style flags with one bit each; All sets all six bits (63).
 */
namespace SelvaVan.Models
{
    using System;

    [Flags]
    public enum TextDecoration : short
    {
        Undefined = 1 << 0,

        None = 1 << 1,

        Underline = 1 << 2,
        Strike = 1 << 3,
        Bold = 1 << 4,
        Italic = 1 << 5,
        All = Undefined | None | Underline | Strike | Bold | Italic
    }
}
