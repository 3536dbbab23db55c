using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Serilog;

namespace Plugin.SailPlay
{
    /// <summary>
    /// Starts and stops the SailPlay part with the plug-in
    /// </summary>
    public static class Main
    {
        /// <summary>
        /// Starts the part; it has no subscriptions of its own, so it pushes none.
        /// </summary>
        public static void Run([NotNull, ItemNotNull] Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            Log.Information("SailPlay started: project {ProjectName}, version {ReleaseVersion}, env {ReleaseType}, terminal {TerminalName}",
                projectName, releaseVersion, releaseType, PluginContext.Operations.GetHostTerminal().Name);
        }

        /// <summary>
        /// Stops the part, before the plug-in releases its subscriptions.
        /// </summary>
        public static void Stop()
        {
            Log.Information("SailPlay stopped.");
        }
    }
}
