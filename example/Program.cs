// Stands in for the host program (iikoFront): hands the plug-in its terminal, terminals group and
// restaurant from the arguments (one left out: the host has none), loads it, and unloads it on Enter.
using System;
using Resto.Front.Api;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            PluginContext.Operations = new Operations(
                args.Length > 0 ? new Terminal { Id = Guid.NewGuid(), Name = args[0] } : null,
                args.Length > 1 ? new TerminalsGroup { Id = Guid.NewGuid(), Name = args[1] } : null,
                args.Length > 2 ? new Restaurant { DepartmentId = Guid.NewGuid(), Name = args[2] } : null);

            var plugin = new Plugin.EntryPoint();
            Console.ReadLine();
            plugin.Dispose();
        }
    }
}
