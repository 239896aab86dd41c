using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// One class, so that the tests, which share Serilog's Log, the Sentry SDK, the host and the console,
    /// run one at a time.
    /// </summary>
    public class EntryPointTests
    {
        /// <summary>
        /// Every field is set so that each tag the Sentry test reads has a value to match.
        /// </summary>
        private static readonly Operations Host = new Operations(
            new Terminal { Id = Guid.NewGuid(), Name = "Till 1" },
            new TerminalsGroup { Id = Guid.NewGuid(), Name = "Hall" },
            new Restaurant { Name = "Cafe", DepartmentCode = "D1", CompanyName = "Co", DepartmentId = Guid.NewGuid() });

        /// <summary> The host's terminal log, a line an entry, that the action writes. </summary>
        private static string[] TerminalLog(Action action)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            action();
            // Splitting on line breaks spreads an exception's text over several entries, so the
            // failure test finds it at index 1 and the sink test expects it as a line of its own.
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The host must be set before construction, since the entry point reads it while starting;
        /// a null host makes that read throw.
        /// </summary>
        private static EntryPoint Start(Operations host)
        {
            PluginContext.Operations = host;
            return new EntryPoint();
        }

        [Fact]
        public void StartWritesTheIntegrationsLinesThenTheStartWarning()
        {
            EntryPoint plugin = null;
            // The plug-in is disposed outside the capture, so only the start lines are compared.
            var log = TerminalLog(() => plugin = Start(Host));
            plugin.Dispose();

            Assert.Equal(new[]
            {
                "INFO Terminal: \"Till 1\"",
                "INFO View session started.",
                "INFO SailPlay integration starts: project \"iiko-sailplay\", version \"10.12.52\", env \"dev\", terminal \"Till 1\"",
                "WARN Start project:\"iiko-sailplay\", version:\"10.12.52\", env:\"dev\""
            }, log);
        }

        [Fact]
        public void WarningsReachSentryWithBreadcrumbsReleaseAndTheHostsTags()
        {
            // Only the warning arrives as an event and the information as a breadcrumb: in the
            // sink, Warning (3) maps to 3 - 1 = 2, SentryLevel.Warning, and Information (2) to 1,
            // then 1 - 1 = 0, BreadcrumbLevel.Info.
            var sent = Assert.Single(SentEvents(Host));
            var tags = sent.Tags;
            Assert.Equal("Order failed", sent.Message.Message);
            Assert.Equal(SentryLevel.Warning, sent.Level);
            Assert.Contains(sent.Breadcrumbs, crumb => crumb.Message == "Order opened" && crumb.Level == BreadcrumbLevel.Info);
            Assert.Equal("dev", sent.Environment);
            Assert.Equal("10.12.52", sent.Release);
            Assert.Equal(Host.GetHostTerminal().Id.ToString(), tags["TerminalId"]);
            Assert.Equal("Till 1", tags["TerminalName"]);
            Assert.Equal(Host.GetHostTerminalsGroup().Id.ToString(), tags["TerminalsGroupId"]);
            Assert.Equal("Hall", tags["TerminalsGroupName"]);
            Assert.Equal("Cafe", tags["RestaurantName"]);
            Assert.Equal("D1", tags["DepartmentCode"]);
            Assert.Equal("Co", tags["CompanyName"]);
            Assert.Equal(Host.GetHostRestaurant().DepartmentId.ToString(), tags["DepartmentId"]);

            // With no terminal, group or restaurant, those tags are absent or null.
            var withoutHost = Assert.Single(SentEvents(new Operations(null, null, null))).Tags;
            Assert.Null(withoutHost.GetValueOrDefault("TerminalName"));
            Assert.Null(withoutHost.GetValueOrDefault("TerminalsGroupId"));
            Assert.Null(withoutHost.GetValueOrDefault("DepartmentId"));
        }

        private static List<SentryEvent> SentEvents(Operations host)
        {
            var sent = new List<SentryEvent>();
            TerminalLog(() =>
            {
                var plugin = Start(host);
                // The processor is added after Start, once the SDK is running; it records each
                // event and returns it so sending goes on.
                SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e =>
                {
                    sent.Add(e);
                    return e;
                }));
                Log.Information("Order opened");
                Log.Warning("Order failed");
                plugin.Dispose();
            });
            return sent;
        }

        [Fact]
        public void StartupFailureGoesToTheTerminalLogInsteadOfThrowing()
        {
            // Construction does not throw; the error line comes first and the exception's text,
            // starting with its type, on the next.
            var log = TerminalLog(() => Start(null));

            Assert.StartsWith("ERROR ", log[0]);
            Assert.Contains("NullReferenceException", log[1]);
        }

        [Fact]
        public void StopReleasesTheIntegrationBeforeTheViewSession()
        {
            // Started outside the capture, so the log holds only the stop lines: integration stop,
            // subscription release, view session, then plug-in.
            var plugin = Start(Host);
            var log = TerminalLog(plugin.Dispose);

            Assert.Equal(new[]
            {
                "INFO SailPlay integration stops.",
                "INFO SailPlay integration subscriptions released.",
                "INFO View session shut down.",
                "INFO Plugin stopped."
            }, log);
        }

        [Fact]
        public void IikoSinkMapsEachLevelToTheTerminalLog()
        {
            // A Verbose minimum lets every level reach the sink; Debug and Verbose come out as
            // WARN, Fatal as ERROR, and the number renders without quotes.
            var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger();
            var log = TerminalLog(() =>
            {
                logger.Error(new InvalidOperationException("boom"), "Error {Code}", 1);
                logger.Error("Error");
                logger.Information("Information");
                logger.Debug("Debug");
                logger.Verbose("Verbose");
                logger.Warning("Warning");
                logger.Fatal("Fatal");
            });

            Assert.Equal(new[]
            {
                "ERROR Error 1",
                "System.InvalidOperationException: boom",
                "ERROR Error",
                "INFO Information",
                "WARN Debug",
                "WARN Verbose",
                "WARN Warning",
                "ERROR Fatal"
            }, log);
        }
    }
}
