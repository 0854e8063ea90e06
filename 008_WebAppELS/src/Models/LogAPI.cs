using log4net;

namespace WebAppELS.Models
{
    /// <summary>
    /// Log of the API requests (log4net logger "LogAPI").
    /// </summary>
    public static class LogAPI
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LogAPI));

        public static void LogDebug(string message)
        {
            Log.Debug(message);
        }
    }
}
