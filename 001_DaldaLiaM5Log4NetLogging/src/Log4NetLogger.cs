using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using log4net.Config;
using DaldaLia.M5.LoggingContract;
using ILogger = DaldaLia.M5.LoggingContract.ILogger;

namespace DaldaLia.M5.Log4NetLogging
{
	/// <summary>
	/// Wrapper of the log4net logging mechanism
	/// See http://logging.apache.org/log4net/release/manual/index.html
	/// </summary>
	public class Log4NetLogger : ILogger
	{
		#region Methods (8)

		// Public Constructors (1) 

		/// <summary>
		/// The standard constructor tries to initialize <seealso cref="_log4NetInstance"/>
		/// and create colored console windows if the appropriate log4net appender entries are present.
		/// </summary>
		public Log4NetLogger()
		{
			_log4NetInstance = CreateLog4NetInstance();
			if (_log4NetInstance == null)
				return;

			// A console window is opened for every coloured console appender in the configuration.
			foreach (var consoleAppender in LogManager.GetRepository().GetAppenders().OfType<log4net.Appender.ColoredConsoleAppender>())
			{
				ColoredConsole.CreateConsole(consoleAppender);
			}
		}

		// Private Methods (2) 

		// fuer log.Info("message") ist die Stufe empfehlenswert
		private string GetCallingInfo()
		{
			// Frame 2 skips this method and the public logging method, so the name comes from
			// whoever called Debug, Info, Error or Fatal. Inlining or a deeper call chain shifts
			// the result.
			var method = new StackFrame(2).GetMethod();
			var reflectedType = method.ReflectedType;

			var callinginfo = "\t ... at ";
			if (reflectedType != null)
				callinginfo += reflectedType.Namespace + "." + method.Name.Replace(".", "") + "()";
			else
				callinginfo += method.Name.Replace(".", "") + "()";

			return callinginfo;
		}

		private static ILog CreateLog4NetInstance()
		{
			var runningPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Without a directory, log4net stays unconfigured and every logging method becomes a
			// no-op.
			if (runningPath == null)
				return null;
			// The log4net.config file is read from the assembly's folder, not the working
			// directory.
			XmlConfigurator.Configure(new FileInfo(Path.Combine(runningPath, "log4net.config")));
			// The logger is always named after this class, not after the calling type.
			return LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		}

		// Public Methods (5) 

		public void Debug(object message)
		{
			if (_log4NetInstance != null && _log4NetInstance.IsDebugEnabled)
			{
				_log4NetInstance.Debug(message + GetCallingInfo());
			}
		}

		/// <summary>
		/// Writes an error to the log device
		/// </summary>
		/// <param name="exception">The corresponding exception of the error</param>
		public void Error(Exception exception)
		{
			if (_log4NetInstance != null && _log4NetInstance.IsErrorEnabled)
			{
				// Only the innermost exception's message is kept. Intermediate messages are
				// overwritten, and it stays empty when there is no inner exception.
				var innerException = exception.InnerException;
				var innermostMessage = "";
				while (innerException != null)
				{
					innermostMessage = innerException.Message;
					innerException = innerException.InnerException;
				}

				// The stack trace is that of the outer exception, and it is null if the exception
				// was never thrown.
				_log4NetInstance.Error(exception.Message + GetCallingInfo() + Environment.NewLine
				                       + innermostMessage + Environment.NewLine + exception.StackTrace);
			}
		}

		public void Error(object message)
		{
			if (_log4NetInstance != null && _log4NetInstance.IsErrorEnabled)
			{
				_log4NetInstance.Error(message + GetCallingInfo());
			}
		}

		public void Fatal(object message)
		{
			if (_log4NetInstance != null && _log4NetInstance.IsFatalEnabled)
			{
				_log4NetInstance.Fatal(message + GetCallingInfo());
			}
		}

		public void Info(object message)
		{
			if (_log4NetInstance != null && _log4NetInstance.IsInfoEnabled)
			{
				_log4NetInstance.Info(message + GetCallingInfo());
			}
		}

		#endregion Methods 

		private readonly ILog _log4NetInstance;
	}
}
