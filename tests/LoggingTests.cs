/*
 * Checks the built-in file logger, the manager that LogManager.Default picks and log rollover,
 * then NLog adapting when NLog.dll lies beside the library. Default is cleared wherever a test
 * needs the manager picked again. The fixture lays NLog.dll down once for the NLog tests and
 * removes it afterwards.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;
using Qualero.LineGene.Commons.Log;
using Xunit;

namespace Qualero.LineGene.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Log files take the entry assembly's path, or the library's path when there is no entry
        /// assembly, with .log, Error.log or Temp.csv appended.
        /// </summary>
        private static readonly string LogBase = (Assembly.GetEntryAssembly() ?? typeof(SimpleLogger).Assembly).Location;

        private static string[] ReadLines(string path)
        {
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        [Fact]
        public void DefaultLogManager_WritesLogErrorAndTempFiles()
        {
            // Cleared so the manager is picked again rather than kept from an earlier test.
            LogManager.Default = null;
            ILogger logger = LogManager.GetCurrentClassLogger();
            string marker = Guid.NewGuid().ToString("N");

            Assert.IsType<SimpleLogger>(logger);
            Assert.Equal(typeof(LoggingTests).FullName, ((SimpleLogger)logger).Name);
            logger.Info("run {0} started", marker);
            logger.Warn("warn " + marker);
            logger.Debug("debug " + marker);
            ((SimpleLogger)logger).ErrorInfo("failed " + marker);
            logger.TempInfo("12.5," + marker);
            GenericLogHelper.Logger.Error(new InvalidOperationException(marker));

            string[] log = ReadLines(LogBase + ".log").Where(x => x.Contains(marker)).ToArray();
            // In the main log, only the Info line and the GenericLogHelper error carry the marker;
            // the Warn, Debug and ErrorInfo lines do not appear there.
            Assert.Equal(2, log.Length);
            // Each line holds the time with milliseconds, the level, the logger name and the
            // message, separated by commas.
            Assert.Matches(@"^\d{4}.\d\d.\d\d \d\d:\d\d:\d\d\.\d{3},INFO,Qualero\.LineGene\.Tests\.LoggingTests,run " + marker + " started$", log[0]);
            Assert.Contains(",ERROR,Qualero.LineGene.GenericLogHelper,System.InvalidOperationException: " + marker, log[1]);
            Assert.EndsWith(",ERROR,Qualero.LineGene.Tests.LoggingTests,failed " + marker, ReadLines(LogBase + "Error.log").Last());
            // ErrorInfo goes to Error.log and TempInfo to Temp.csv, where three empty fields come
            // before the message.
            Assert.EndsWith(",,,12.5," + marker, ReadLines(LogBase + "Temp.csv").Last());
        }

        [Fact]
        public void DefaultLogManager_TakesTheLogManagerOfALogAdaptorDll()
        {
            string dll = Path.Combine(Path.GetDirectoryName(typeof(LogManager).Assembly.Location), "LogAdaptor.dll");
            // Compiles a class named LogManager against the library into LogAdaptor.dll next to
            // it; its GetLogger(string) prefixes names with Adaptor.
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { typeof(LogManager).Assembly.Location }, dll),
                "using System; using Qualero.LineGene.Commons.Log; public class LogManager : ILogManager {" +
                " public ILogger GetLogger(string name) { return new SimpleLogger(\"Adaptor.\" + name); }" +
                " public ILogger GetLogger(Type type) { return null; } public ILogger GetCurrentClassLogger() { return null; } }");
            Assert.Empty(compiled.Errors);
            LogManager.Default = null;
            try
            {
                // The Adaptor. prefix shows that Default now comes from that dll.
                Assert.Equal("Adaptor.Job", ((SimpleLogger)LogManager.Default.GetLogger("Job")).Name);
            }
            finally
            {
                // Deleting the dll and clearing Default keeps later tests on the built-in manager.
                File.Delete(dll);
                LogManager.Default = null;
            }
        }

        [Fact]
        public void LogFile_RollsOverPastMaxFileLength()
        {
            SimpleLogger logger = new SimpleLogger("Roll");
            // One line is long enough to pass the size limit, so the next write starts a fresh
            // .log and the old file becomes .log.1.
            string big = new string('x', 5120001);
            string marker = Guid.NewGuid().ToString("N");

            logger.Info(big);
            logger.Info(marker);

            Assert.EndsWith(",INFO,Roll," + marker, ReadLines(LogBase + ".log").Single());
            Assert.EndsWith(",INFO,Roll," + big, ReadLines(LogBase + ".log.1").Last());
        }
    }

    /// <summary>
    /// Lays NLog.dll (from the NLog package) beside the library while NLogTests run, as a program ships it.
    /// </summary>
    public class NLogBesideLibrary : IDisposable
    {
        public readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NLogTest.log");
        private readonly string _dll = Path.Combine(Path.GetDirectoryName(typeof(LogManager).Assembly.Location), "NLog.dll");

        public NLogBesideLibrary()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "nlog", "NLog.dll"), this._dll, true);
            // Removing the old log means the assertions see only lines written by this class.
            File.Delete(this.LogPath);
            LogManager.Default = null;
        }

        public void Dispose()
        {
            File.Delete(this._dll);
            LogManager.Default = null;
        }
    }

    public class NLogTests : IClassFixture<NLogBesideLibrary>
    {
        private readonly NLogBesideLibrary _nlog;

        public NLogTests(NLogBesideLibrary nlog)
        {
            this._nlog = nlog;
        }

        [Fact]
        public void DefaultLogManager_AdaptsNLogBesideTheLibrary()
        {
            ILogger logger = LogManager.Default.GetLogger("Job");
            logger.Info("gain {0} of {1}", 7, 20);
            logger.TempInfo("temp");
            logger.Error(new InvalidOperationException("boom"));

            Assert.Equal("Qualero.LineGene.Commons.Log.LoggerAdaptor", logger.GetType().FullName);
            Assert.True(logger.IsDebugEnabled);
            // Lines read as level|logger|message. TempInfo is written at Info level, and an error
            // with an exception starts with its type and message.
            string[] lines = File.ReadAllLines(this._nlog.LogPath);
            Assert.Contains("Info|Job|gain 7 of 20", lines);
            Assert.Contains("Info|Job|temp", lines);
            Assert.Contains(lines, x => x.StartsWith("Error|Job|System.InvalidOperationException: boom"));
        }

        [Fact]
        public void PerformanceHelper_LogsTheBlockAtDebugLevel()
        {
            using (PerformanceHelper.Start("Run", "Measure"))
            {
            }

            string[] lines = File.ReadAllLines(this._nlog.LogPath);
            // Start logs the start under the Performance logger at Debug level, and disposing it
            // logs the end with the elapsed seconds.
            Assert.Contains("Debug|Performance|Run.Measure start.", lines);
            Assert.Contains(lines, x => x.StartsWith("Debug|Performance|Run.Measure end. elapsed seconds="));
        }
    }
}
