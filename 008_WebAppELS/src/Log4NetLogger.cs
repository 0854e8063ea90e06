/*
 * Adapts log4net to the ILogger contract, passing each call straight to one log4net logger.
 */
using System;
using log4net;
using System.Reflection;
using DaldaLia.M5.LoggingContract;

namespace WebAppELS
{
	public class Log4NetLogger : ILogger
	{
		private readonly ILog _log;

		public Log4NetLogger()
		{
			// GetCurrentMethod in this constructor has Log4NetLogger as its declaring type, so all
			// instances share that logger name.
			_log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		}

		public void Fatal(object message)
		{
			_log.Fatal(message);
		}

		public void Error(object message)
		{
			_log.Error(message);
		}

		public void Error(Exception exception)
		{
			_log.Error(exception);
		}

		public void Info(object message)
		{
			_log.Info(message);
		}

		public void Debug(object message)
		{
			_log.Debug(message);
		}
	}
}
