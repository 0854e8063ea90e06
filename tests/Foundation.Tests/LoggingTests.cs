/*
 * Checks Log4NetLogger end to end: the test writes a log4net configuration with one in-memory
 * appender at INFO level, creates the logger and reads the captured events back.
 */
using System;
using System.IO;
using System.Linq;
using DaldaLia.M5.Log4NetLogging;
using log4net;
using log4net.Appender;
using Xunit;

namespace Foundation.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void LoggerWritesThroughLog4NetAtTheConfiguredLevel()
        {
            // Log4NetLogger reads log4net.config beside its own assembly.
            var dir = Path.GetDirectoryName(typeof(Log4NetLogger).Assembly.Location);
            // The file must exist before the logger is constructed, and it is overwritten on each
            // run.
            File.WriteAllText(Path.Combine(dir, "log4net.config"),
                "<log4net><appender name=\"mem\" type=\"log4net.Appender.MemoryAppender\" />" +
                "<root><level value=\"INFO\" /><appender-ref ref=\"mem\" /></root></log4net>");
            var logger = new Log4NetLogger();
            // Single fails unless the configuration yields exactly one MemoryAppender in the
            // default repository.
            var memory = LogManager.GetRepository().GetAppenders().OfType<MemoryAppender>().Single();

            logger.Debug("hidden");
            logger.Info("hello");
            logger.Error(new Exception("outer", new Exception("middle", new Exception("inner"))));

            // Debug is below INFO and is dropped, which leaves two events; each message gets "\t
            // ... at " and more text after it, and an exception logs the outer and innermost
            // messages but not the middle one.
            var events = memory.GetEvents();
            Assert.Equal(2, events.Length);
            Assert.StartsWith("hello\t ... at ", events[0].RenderedMessage);
            var error = events[1].RenderedMessage;
            Assert.StartsWith("outer\t ... at ", error);
            Assert.Contains(Environment.NewLine + "inner" + Environment.NewLine, error);
            Assert.DoesNotContain("middle", error);
        }
    }
}
