/*
 * Checks the two logger implementations by capturing what they write to the console and, for the
 * NLog-backed one, to a log file in a fresh temporary folder. Console.Out is swapped process-wide
 * while a test runs, which is why the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using Utils.Logging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Redirects Console.Out to a StringWriter for the action and restores the previous writer
        /// in finally, even when the action throws.
        /// </summary>
        private static string CaptureConsole(Action action)
        {
            var old = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(old); }
            return writer.ToString();
        }

        [Fact]
        public void NLogLogger_WritesConsoleAtItsLevelAndFileAtDebug()
        {
            string folder = Path.Combine(Path.GetTempPath(), "nlog-" + Guid.NewGuid().ToString("N"));
            // A configuration that already holds a rule with a plain target.
            var memory = new NLog.Targets.MemoryTarget { Layout = "${message}" };
            var config = new NLog.Config.LoggingConfiguration();
            config.AddRuleForAllLevels(memory);
            // This configuration is installed first so the test can check that the logger keeps
            // the existing rule: the memory target must still receive the info line.
            NLog.LogManager.Configuration = config;
            string console = CaptureConsole(() =>
            {
                var logger = new NLogLogger(folder, "unit", NLogLogger.LogOutputFolderOverride.UseAsDirectoryOverride);
                Assert.Equal(folder, logger.Folder);
                // Console output is set at Info and file output at Debug, so debug text must reach
                // only the file.
                Assert.True(logger.EnableConsoleOutput(LogLevel.Info));
                Assert.True(logger.EnableFileOutput(LogLevel.Debug));
                logger.Info("info line");
                logger.Debug("debug line");
                logger.Error("error line", new InvalidOperationException("broken part"));
                // Flushing inside the capture makes NLog write pending output before the console
                // writer is restored and the file is read.
                NLog.LogManager.Flush();
            });

            Assert.Contains("INFO|info line", console);
            Assert.Contains("ERROR|error line", console);
            Assert.DoesNotContain("debug line", console);
            Assert.Contains("info line", memory.Logs);

            // The file is named after the logger, unit, inside the overridden folder.
            string file = File.ReadAllText(Path.Combine(folder, "unit.log"));
            Assert.Contains("INFO|info line", file);
            Assert.Contains("DEBUG|debug line", file);
            Assert.Contains("System.InvalidOperationException", file);
            Assert.Contains("broken part", file);
        }

        [Fact]
        public void DevNullLogger_PrintsEachLevelAndEnablesNothing()
        {
            var logger = new DevNullLogger();
            string console = CaptureConsole(() =>
            {
                logger.Info("a");
                logger.Debug("b");
                logger.Error("c");
                logger.Error("d", new Exception("inner"));
                logger.Error(new Exception("only"));
            });

            Assert.Contains("INFO: a", console);
            Assert.Contains("DEBUG: b", console);
            Assert.Contains("ERROR: c", console);
            // An error with an exception prints the message followed by the exception's text, type
            // name first.
            Assert.Contains("ERROR: d System.Exception: inner", console);
            Assert.Contains("ERROR: System.Exception: only", console);
            Assert.False(logger.EnableConsoleOutput(LogLevel.Debug));
            Assert.False(logger.EnableFileOutput(LogLevel.Debug));
        }
    }
}
