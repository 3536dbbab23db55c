using JetBrains.Annotations;
using Resto.Front.Api;

namespace Plugin.SailPlay
{
    /// <summary>
    /// Host services of the SailPlay part, taken from the Front API when the plug-in starts
    /// </summary>
    public static class PluginContext
    {
        /// <summary>
        /// Host operations, read by the SailPlay part
        /// </summary>
        [CanBeNull]
        public static IOperationService Operations { get; private set; }

        /// <summary>
        /// Takes the host operations from the Front API; called after the logger is configured.
        /// </summary>
        public static void Initialize()
        {
            Operations = Resto.Front.Api.PluginContext.Operations;
        }
    }
}
