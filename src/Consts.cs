/*
 * Holds compile-time constants for the plugin: the license module id read by the entry point's
 * attribute, the Sentry and log endpoints, and the project, source and release values attached to
 * every log event.
 */
namespace Plugin
{
    /// <summary>
    /// Константы плагина.
    /// </summary>
    public static class Consts
    {
        /// <summary> Идентификатор лицензируемого модуля. </summary>
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.example/15";

        public const string ElkUrl = "https://crm4rest.elk.example";


        public const string ReleaseVersion = "10.12.52";

        public const string ReleaseType = "dev";


        /// <summary>Проект.</summary>
        public const string ProjectName = "iiko-sailplay";

        /// <summary>Плагин.</summary>
        public const string SourceName = "plugin";

        /// <summary>Название плагина.</summary>
        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
