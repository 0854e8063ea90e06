/*
 * Checks that a property's text length lies within inclusive bounds, using either a generated or a
 * caller-supplied error message.
 */
namespace DaldaLia.M5.BusinessObjects.BusinessRules
{
    public class ValidateLength : BusinessRule
    {
        private readonly int _maxLength;
        private readonly int _minLength;

        public ValidateLength(string propertyName, int minLength, int maxLength) : base(propertyName)
        {
            _minLength = minLength;
            _maxLength = maxLength;
            ErrorMessage = propertyName + " must be between " + _minLength + " and " + _maxLength + " characters long.";
        }

        /// <summary>
        /// Parameters run name, message, min, max; the chained call builds the default message
        /// first, then this body overwrites it.
        /// </summary>
        public ValidateLength(string propertyName, string errorMessage, int min, int max) : this(propertyName, min, max)
        {
            ErrorMessage = errorMessage;
        }

        public override bool Validate(BusinessObject businessObject)
        {
            var value = GetPropertyValue(businessObject);
            // Null counts as 0 and other values are measured by ToString; with bounds 1 and 250,
            // empty fails while 250 characters passes.
            int length = value == null ? 0 : value.ToString().Length;
            return (length >= _minLength && length <= _maxLength);
        }
    }
}
