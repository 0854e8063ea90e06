using System;

namespace DaldaLia.M5.RcardService.Proxy.Annotations
{
    /// <summary>
    /// Indicates that the function argument should be string literal and match one 
    /// of the parameters of the caller function. For example, <see cref="ArgumentNullException"/> has such parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }
}
