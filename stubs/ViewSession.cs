// Stand-in for Awesome.Iiko.ViewSession, the library on whose thread the plug-in's views run,
// which no registry serves: one background thread that waits until it is shut down.
using System.Threading;

namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        private static Thread _thread;
        private static ManualResetEventSlim _stop;

        public static void Initialize()
        {
            _stop = new ManualResetEventSlim();
            _thread = new Thread(_stop.Wait) { IsBackground = true };
            _thread.Start();
        }

        public static void Shutdown()
        {
            if (_thread == null)
            {
                return;
            }
            _stop.Set();
            _thread.Join();
            _thread = null;
        }
    }
}
