// Stand-in for the host's plug-in API (iikoFront, namespace Resto.Front.Api), which no registry serves:
// only the members that the plug-in calls, with the terminal log written to the console.
using System;

namespace Resto.Front.Api
{
    /// <summary> A plug-in that the host loads. </summary>
    public interface IFrontPlugin
    {
    }

    /// <summary> What the host hands the plug-in. </summary>
    public static class PluginContext
    {
        public static TerminalLog Log { get; } = new TerminalLog();

        /// <summary> Set by the host; null where it has none. </summary>
        public static Operations Operations { get; set; }
    }

    /// <summary> The host's terminal log: one console line a call. </summary>
    public sealed class TerminalLog
    {
        public void Info(string message)
        {
            Console.WriteLine("INFO " + message);
        }

        public void Warn(string message)
        {
            Console.WriteLine("WARN " + message);
        }

        public void Error(string message)
        {
            Console.WriteLine("ERROR " + message);
        }

        public void Error(string message, Exception exception)
        {
            Console.WriteLine("ERROR " + message + Environment.NewLine + exception);
        }
    }

    /// <summary> Hands back what the host was given, which may be null. </summary>
    public sealed class Operations
    {
        private readonly Terminal terminal;
        private readonly TerminalsGroup terminalsGroup;
        private readonly Restaurant restaurant;

        public Operations(Terminal terminal, TerminalsGroup terminalsGroup, Restaurant restaurant)
        {
            this.terminal = terminal;
            this.terminalsGroup = terminalsGroup;
            this.restaurant = restaurant;
        }

        public Terminal GetHostTerminal()
        {
            return terminal;
        }

        public TerminalsGroup GetHostTerminalsGroup()
        {
            return terminalsGroup;
        }

        public Restaurant GetHostRestaurant()
        {
            return restaurant;
        }
    }

    public sealed class Terminal
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class TerminalsGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class Restaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
        public string CompanyName { get; set; }
        public Guid DepartmentId { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary> Names the licensed module; the host, not this stand-in, checks the licence. </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
