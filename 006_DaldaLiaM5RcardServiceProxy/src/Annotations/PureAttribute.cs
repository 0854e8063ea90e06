using System;

namespace DaldaLia.M5.RcardService.Proxy.Annotations
{
    /// <summary>
    /// Indicates that method is pure LINQ method, with postponed enumeration (like .Select, .Where).
    /// This annotation allows inference of [InstantHandle] annotation for parameters
    /// of delegate type by analyzing LINQ method chains.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute
    {
    }
}
