/*
 * Base for the data objects here. It holds a changed time stamp, which starts empty rather than
 * null, and a list of validation rules that subclasses add through AddRule. Validate runs those
 * rules, and GetValidationErrors reports the messages of the ones that failed.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.BusinessRules;

namespace DaldaLia.M5.BusinessObjects
{
    using System.Collections.ObjectModel;
    using System.Linq;

    public abstract class BusinessObject
    {
        private readonly List<BusinessRule> _businessRules = new List<BusinessRule>();
        private readonly List<string> _validationErrors = new List<string>();

        protected BusinessObject()
        {
            ChangedTimeStamp = "";
        }

        public string ChangedTimeStamp { get; set; }

        protected void AddRule(BusinessRule rule)
        {
            _businessRules.Add(rule);
        }

        public bool Validate()
        {
            _validationErrors.Clear();
            // Rules run in the order they were added, each one checking this object. With no rules
            // added, the result is true. With two rules of which one fails, one message is kept
            // and false is returned.
            var result = _businessRules.Where(rule => !rule.Validate(this));
            foreach (var businessRule in result)
            {
                _validationErrors.Add(businessRule.ErrorMessage);
            }

            return _validationErrors.Count == 0;
        }

        public ReadOnlyCollection<string> GetValidationErrors()
        {
            // The wrapper reads the live list, so a later Validate call changes what it shows.
            return new ReadOnlyCollection<string>(_validationErrors);
        }
    }
}
