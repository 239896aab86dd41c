/*
 * Adds an IikoSink extension to Serilog's WriteTo configuration, forwarding rendered events to the
 * host log with an optional format provider.
 */
using Serilog.Configuration;
using System;
using Serilog;
using Plugin.LogEventSinks;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
