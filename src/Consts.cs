/*
 * Holds the constant settings shared across the plugin: the license module id placed on the entry
 * point, logging endpoints, and the project, source and release values that tag log events.
 */
using Resto.Front.Api;

namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "https://<sentry-public-key>@sentry.example/15";

        public const string ElkUrl = "https://logs.example";

        public const string ReleaseVersion = "10.10.10";

        public const string ReleaseType = "dev";
        
        public const string ProjectName = "iiko-sailplay";
        
        public const string SourceName = "plugin";
        
        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
