using System;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Given when a new system time was received.
    /// </summary>
    public class SystemTimeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the system time.
        /// </summary>
        public DateTime SystemTime { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTimeEventArgs"/> class.
        /// </summary>
        /// <param name="systemTime">The system time.</param>
        internal SystemTimeEventArgs(DateTime systemTime)
        {
            // Stored as given, with no time-zone conversion. The constructor is internal, so only
            // this assembly creates these args.
            this.SystemTime = systemTime;
        }
    }
}
