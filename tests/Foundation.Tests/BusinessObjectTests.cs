/*
 * Checks business-rule validation on a Zone subclass that carries two ValidateLength rules.
 * Validate returns whether every rule passes, and GetValidationErrors gives the messages of the
 * failed rules in rule order.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.BusinessRules;
using Xunit;

namespace Foundation.Tests
{
    public class BusinessObjectTests
    {
        private class RuledZone : Zone
        {
            public RuledZone()
            {
                // Name gets the generated message and must be 1 to 5 characters long; Number has a
                // custom message and must be exactly two characters, so 10 passes and 7 fails.
                AddRule(new ValidateLength("Name", 1, 5));
                AddRule(new ValidateLength("Number", "Number must have two digits", 2, 2));
            }
        }

        [Theory]
        [InlineData(null, 10, "Name must be between 1 and 5 characters long.")]
        [InlineData("", 10, "Name must be between 1 and 5 characters long.")]
        [InlineData("abcde", 10, null)]
        [InlineData("abcdef", 7, "Name must be between 1 and 5 characters long.|Number must have two digits")]
        public void ValidateLengthAcceptsOnlyLengthsInRange(string name, int number, string errors)
        {
            var zone = new RuledZone { Name = name, Number = number };

            Assert.Equal(errors == null, zone.Validate());
            Assert.Equal(errors ?? "", string.Join("|", zone.GetValidationErrors()));
        }

        [Fact]
        public void ValidateReflectsOnlyTheLatestRun()
        {
            var zone = new RuledZone { Name = "", Number = 1 };
            // The list is taken before Validate runs yet reflects each later run, so
            // GetValidationErrors hands out one list that Validate refills.
            var errors = zone.GetValidationErrors();
            Assert.False(zone.Validate());
            Assert.Equal(2, errors.Count);

            zone.Name = "ok";
            zone.Number = 12;
            Assert.True(zone.Validate());
            Assert.Empty(errors);
        }
    }
}
