/*
 * Base for rules that validate one named property of a BusinessObject: subclasses implement
 * Validate and read the value by reflection through GetPropertyValue.
 */
using System;


namespace DaldaLia.M5.BusinessObjects.BusinessRules
{
    public abstract class BusinessRule
    {
        public string PropertyName { get; protected set; }

        public string ErrorMessage { get; protected set; }

        protected BusinessRule(string propertyName)
        {
            PropertyName = propertyName;
            ErrorMessage = propertyName + " is not valid";
        }

        protected BusinessRule(string propertyName, string errorMessage) : this(propertyName)
        {
            ErrorMessage = errorMessage;
        }

        public abstract bool Validate(BusinessObject businessObject);

        protected Object GetPropertyValue(BusinessObject businessObject)
        {
            // PropertyName must name a public instance property of the object's runtime type, or
            // GetProperty returns null and this line throws.
            return businessObject.GetType().GetProperty(PropertyName).GetValue(businessObject, null);
        }
    }
}
