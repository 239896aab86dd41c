// Replacement for the Sentry.Serilog sink, which no registry serves: it hands each log event on to the
// Sentry SDK (served), as an event at or above MinimumEventLevel and as a breadcrumb below it.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions options;
        private readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            this.options = options;
            sdk = SentrySdk.Init(options);
        }

        /// <summary>
        /// Serilog's levels run Verbose, Debug, Information, Warning, Error, Fatal; Sentry's run in the
        /// same order from Debug, with Verbose folded into Debug.
        /// </summary>
        public void Emit(LogEvent logEvent)
        {
            var level = Math.Max(0, (int)logEvent.Level - 1);
            if (logEvent.Level >= options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
                {
                    Message = logEvent.RenderMessage(),
                    Level = (SentryLevel)level
                });
            }
            else if (logEvent.Level >= options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(logEvent.RenderMessage(), level: (BreadcrumbLevel)(level - 1));
            }
        }

        /// <summary> Disposing the SDK flushes what is pending. </summary>
        public void Dispose()
        {
            sdk.Dispose();
        }
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration,
            Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }
}
