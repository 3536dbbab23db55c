using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Stubs;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// One class, so the tests of the static logger, SDK and plugin context run one at a time
    /// </summary>
    public class EntryPointTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test reads only the lines it
        /// wrote.
        /// </summary>
        private readonly StringWriter _terminalLog = new StringWriter();

        [Fact]
        public void StartsLogsToBothSinksAndStops()
        {
            var host = new FrontHost(_terminalLog, new Terminal(Guid.NewGuid(), "Bar 1"), new Restaurant("Corner Cafe", "D-01"));
            PluginContext.Log = host;
            PluginContext.Operations = host;

            var plugin = new EntryPoint();
            Assert.Contains($"WARN Start project:\"{Consts.ProjectName}\", version:\"{Consts.ReleaseVersion}\", env:\"{Consts.ReleaseType}\"", _terminalLog.ToString());
            // Starting must already have captured at least one Sentry event.
            Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);

            var sent = new List<SentryEvent>();
            // An event processor that returns null drops the event, so events are recorded here
            // but not sent.
            SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(sentryEvent =>
            {
                sent.Add(sentryEvent);
                return null;
            }));
            Log.Information("Order paid");
            // Information is expected to stay below the event level and be kept only as a
            // breadcrumb, which the Warning event then carries.
            Assert.Empty(sent);
            Log.Warning("Card declined");
            var warning = Assert.Single(sent);
            Assert.Equal("Bar 1", warning.Tags["TerminalName"]);
            Assert.Equal("D-01", warning.Tags["DepartmentCode"]);
            Assert.Contains(warning.Breadcrumbs, breadcrumb => breadcrumb.Message == "Order paid");

            plugin.Dispose();
            Assert.EndsWith("Plugin stopped." + Environment.NewLine, _terminalLog.ToString());
        }

        [Fact]
        public void FailedStartIsLoggedAndStillStops()
        {
            // With no operations the start fails; the error must be the first terminal line, and
            // Dispose must still stop the plug-in.
            PluginContext.Log = new FrontHost(_terminalLog, null, null);
            PluginContext.Operations = null;

            var plugin = new EntryPoint();
            Assert.StartsWith("ERROR ", _terminalLog.ToString());

            plugin.Dispose();
            Assert.EndsWith("Plugin stopped." + Environment.NewLine, _terminalLog.ToString());
        }

        [Fact]
        public void IikoSinkWritesErrorAndFatalAsErrorWithTheirException()
        {
            PluginContext.Log = new FrontHost(_terminalLog, null, null);
            var exception = new InvalidOperationException();
            using (var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger())
            {
                logger.Information("info");
                logger.Warning(exception, "warning");
                logger.Error("error");
                logger.Error(exception, "error");
                logger.Fatal(exception, "fatal");
            }

            // The Warning's exception is not written; Error and Fatal both become ERROR lines with
            // the exception type name appended.
            Assert.Equal(new[] { "INFO info", "WARN warning", "ERROR error", "ERROR error InvalidOperationException", "ERROR fatal InvalidOperationException" },
                _terminalLog.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
