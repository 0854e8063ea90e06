/*
 * Json.NET resolver that writes every property name in lowercase, otherwise default.
 */
using Newtonsoft.Json.Serialization;

namespace WebAppELS
{
    public class LowercaseContractResolver : DefaultContractResolver
    {
        protected override string ResolvePropertyName(string propertyName)
        {
            return propertyName.ToLower();
        }
    }
}
