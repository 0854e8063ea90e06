using System;

namespace DaldaLia.M5.LoggingContract
{
	/// <summary>
	/// Logging contract of the M5 libraries: the members the Log4NetLogger classes implement.
	/// </summary>
	public interface ILogger
	{
		void Debug(object message);

		void Info(object message);

		void Error(object message);

		/// <summary>
		/// Writes an error with its exception to the log device
		/// </summary>
		void Error(Exception exception);

		void Fatal(object message);
	}
}
