/*
 * Logs the release details and the host terminal's name on start, then pushes a subscription onto
 * the caller's stack for the caller to dispose later; Stop only writes a log line.
 */
namespace Plugin.SailPlay
{
    using System;
    using System.Collections.Generic;
    using Serilog;

    /// <summary> Запуск и остановка интеграции. </summary>
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            // PluginContext here is the integration's own, filled by its Initialize; a host
            // without a terminal logs a null name.
            Log.Information("SailPlay integration starts: project {ProjectName}, version {ReleaseVersion}, env {ReleaseType}, terminal {TerminalName}",
                projectName, releaseVersion, releaseType, PluginContext.Operations.GetHostTerminal()?.Name);
            subscriptions.Push(new Subscription());
        }

        public static void Stop()
        {
            Log.Information("SailPlay integration stops.");
        }

        /// <summary> Подписка интеграции. </summary>
        private sealed class Subscription : IDisposable
        {
            public void Dispose()
            {
                Log.Information("SailPlay integration subscriptions released.");
            }
        }
    }
}
