/*
 * Starts and stops the plugin inside the front host. The constructor configures Serilog,
 * initializes the view session and passes the subscription stack to Plugin.SailPlay.Main.Run.
 * Dispose undoes this in reverse: it stops Main, disposes each stacked subscription, shuts down
 * the view session and flushes the logger. Startup failures are written to the host log rather
 * than thrown.
 */
namespace Plugin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Awesome.Iiko.ViewSession;
    using Resto.Front.Api;
    using Resto.Front.Api.Attributes;
    using Plugin.Extensions;
    using Sentry;
    using Serilog;

    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin, IDisposable
    {
        /// <summary> Стэк подписок. </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            // Any startup exception is caught and logged, so the host still gets a constructed
            // plugin, but every step after the failing one is skipped.
            try
            {
                // The logger is built first so that Serilog calls made during the later steps
                // reach the configured sinks.
                InitializeComponents();

                ViewSession.Initialize();
                Plugin.SailPlay.Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception e)
            {
                // Uses the host log rather than Serilog, because Serilog is not configured if
                // InitializeLogger itself threw.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            // Plugin.SailPlay.PluginContext is a separate class from the host's PluginContext used
            // for logging in this file.
            Plugin.SailPlay.PluginContext.Initialize();
        }

        /// <summary>
        /// Логгер
        /// </summary>
        private static void InitializeLogger()
        {
            // Replaces the global Serilog logger. Each event carries the project tags and goes
            // both to Sentry and, through IikoSink, to the host log.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 200;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    // Information and above are kept as breadcrumbs. Only Warning and above become
                    // Sentry events, so the startup Warning in the constructor is reported.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

                    // This runs while the configuration is built, so host terminal and restaurant
                    // data must already be reachable through the host PluginContext.
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink(null)
                .CreateLogger();
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            // Any lookup may return null. The null-conditional operators then store null tag
            // values instead of throwing.
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal?.Name);

            var terminalGroup = PluginContext.Operations.GetHostTerminalsGroup();
            item.DefaultTags.Add("TerminalsGroupId", terminalGroup?.Id.ToString());
            item.DefaultTags.Add("TerminalsGroupName", terminalGroup?.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant?.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant?.DepartmentCode);
            item.DefaultTags.Add("CompanyName", restaurant?.CompanyName);
            item.DefaultTags.Add("DepartmentId", restaurant?.DepartmentId.ToString());
        }


        /// <summary> Подчишка перед выгрузкой плагина. </summary>
        public void Dispose()
        {
            try
            {
                // An InvalidComObjectException is ignored silently and other exceptions are
                // logged. Either way, the cleanup below still runs.
                Plugin.SailPlay.Main.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Popping disposes subscriptions in reverse order of registration. Each one has its
            // own try, so one failure does not leave the rest undisposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushes pending Sentry events. After this, Serilog calls are discarded, so the final
            // message goes through the host log.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
