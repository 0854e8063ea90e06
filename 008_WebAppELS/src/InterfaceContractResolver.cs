/*
 * Json.NET contract resolver that, for a type implementing any interface, serializes only the
 * properties declared on the first interface GetInterfaces reports, and writes property names in
 * lowercase; types without interfaces keep their own properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


namespace WebAppELS
{
    public class InterfaceContractResolver: DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(
            Type type, MemberSerialization memberSerialization)
        {
            IList<JsonProperty> properties1;
            Type[] interfaces = type.GetInterfaces();

            properties1 = base.CreateProperties(type, memberSerialization);

            if (interfaces.Length != 0)
            {
                Type firstInterface = interfaces.FirstOrDefault();
                // Which interface counts as first follows the order GetInterfaces returns, which
                // is not guaranteed; concrete-type properties the interface lacks are not written.
                properties1 = base.CreateProperties(firstInterface, memberSerialization);
                foreach (JsonProperty property1 in properties1)
                {
                    property1.Ignored = false; // Interface properties are ignored by default.
                }
            }
            else
            {
                properties1 = base.CreateProperties(type, memberSerialization);
            }
            return properties1;
        }

        /// <summary>
        /// Lowercases with current-culture rules, e.g. "FriendlyMessage" becomes "friendlymessage".
        /// </summary>
        protected override string ResolvePropertyName(string propertyName)
        {
            return propertyName.ToLower();
        }
    }
}
