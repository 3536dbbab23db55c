// Does the part of iikoFront, which cannot run here: hands the host stand-in in, loads the plug-in
// as iikoFront does, and closes it. Arguments: terminal name, restaurant name, department code.
using System;
using Resto.Front.Api;
using Stubs;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new FrontHost(Console.Out, new Terminal(Guid.NewGuid(), args[0]), new Restaurant(args[1], args[2]));
            PluginContext.Log = host;
            PluginContext.Operations = host;
            new Plugin.EntryPoint().Dispose();
        }
    }
}
