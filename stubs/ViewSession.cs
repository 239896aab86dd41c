// Stand-in for the maker's view-session library, which no registry serves and whose views don't run here:
// it only writes to the host's terminal log when the session starts and shuts down.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
            Resto.Front.Api.PluginContext.Log.Info("View session started.");
        }

        public static void Shutdown()
        {
            Resto.Front.Api.PluginContext.Log.Info("View session shut down.");
        }
    }
}
