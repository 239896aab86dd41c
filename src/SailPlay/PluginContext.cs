namespace Plugin.SailPlay
{
    using Resto.Front.Api;
    using Serilog;

    /// <summary> Контекст интеграции. </summary>
    public static class PluginContext
    {
        /// <summary> Операции хоста, для кода интеграции. </summary>
        public static Operations Operations { get; private set; }

        public static void Initialize()
        {
            Operations = Resto.Front.Api.PluginContext.Operations;
            Log.Information("Terminal: {TerminalName}", Operations.GetHostTerminal()?.Name);
        }
    }
}
