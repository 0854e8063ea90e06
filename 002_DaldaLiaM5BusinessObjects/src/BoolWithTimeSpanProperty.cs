/*
 * Adds to the activated flag and access level a time span in seconds and whether the user may
 * shorten it. The constructor passes the first and last arguments to the base.
 */
namespace DaldaLia.M5.BusinessObjects
{
    public class BoolWithTimeSpanProperty : BoolWithAccessLevelProperty
    {
        /// <summary>
        /// The time span in seconds.
        /// </summary>
        public int TimeSpan { get; set; }

        public bool UserCanShortenTimeSpan { get; set; }

        public BoolWithTimeSpanProperty(bool isActivated, int timeSpan, bool userCanShortenTimeSpan, int accessLevel = 0)
            : base(isActivated, accessLevel)
        {
            TimeSpan = timeSpan;
            UserCanShortenTimeSpan = userCanShortenTimeSpan;
        }
    }
}
