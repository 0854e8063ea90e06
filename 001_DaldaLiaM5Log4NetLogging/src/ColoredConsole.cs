using System;
using System.Runtime.InteropServices;
using log4net.Appender;

namespace DaldaLia.M5.Log4NetLogging
{
	/// <summary>
	/// Gives a coloured console appender a console window to write to. A windowed process
	/// (service, GUI) has none, so one is allocated on Windows; a process that already has a
	/// console (or runs elsewhere) keeps its own.
	/// </summary>
	public static class ColoredConsole
	{
		[DllImport("kernel32.dll")]
		private static extern IntPtr GetConsoleWindow();

		[DllImport("kernel32.dll")]
		private static extern bool AllocConsole();

		/// <summary>
		/// Opens the console window if the process has none, then re-activates the appender so it
		/// binds to that console.
		/// </summary>
		public static void CreateConsole(ColoredConsoleAppender appender)
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT && GetConsoleWindow() == IntPtr.Zero)
			{
				AllocConsole();
			}
			appender.ActivateOptions();
		}
	}
}
