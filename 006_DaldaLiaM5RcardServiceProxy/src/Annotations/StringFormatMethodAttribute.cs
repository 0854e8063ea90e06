/*
 * Marks a constructor or method and records by name which of its parameters holds a format string.
 */
using System;

namespace DaldaLia.M5.RcardService.Proxy.Annotations
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }
        public string FormatParameterName { get; private set; }
    }
}
