/*
 * Starts and stops the plugin inside the host front application. The constructor configures
 * logging, initializes the host context and view session, then passes a shared stack of
 * subscriptions to Main.Run. Any startup failure is written to the host log and swallowed, so the
 * plugin stays loaded. Dispose undoes this in reverse: it stops Main, disposes the subscriptions
 * last-in first-out, shuts down the view session and flushes Serilog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using JetBrains.Annotations;
using Plugin.Extensions;
using Plugin.SailPlay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Serilog.Events;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
    /// <summary>
    /// Plugin endpoint class
    /// </summary>
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Stack of plugin subscriptions
        /// </summary>
        [NotNull, ItemNotNull]
        private readonly Stack<IDisposable> subscriptions;

        /// <summary>
        /// Creates new instance of plugin and subscribes to application events
        /// </summary>
        public EntryPoint()
        {
            // Created before the try so Dispose can still drain it when startup fails part way.
            subscriptions = new Stack<IDisposable>();
            try
            {
                // Logging is set up first so that messages from later steps reach Sentry and the
                // host log rather than Serilog's default silent logger.
                InitializeComponents();
                ViewSession.Initialize();
                Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType,Consts.ReleaseVersion);

                // Written at Warning so it passes the Sentry event threshold; the host log
                // receives it through Warn.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception ex)
            {
                // Goes straight to the host log because the failure may have happened before the
                // Serilog logger was assigned.
                PluginContext.Log.Error(ex.Message, ex);
                
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // No minimum level is set, so Serilog's default of Information applies and Debug or
            // Verbose events reach neither sink.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = global::Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    // Information-level events only become breadcrumbs on later reports; Warning
                    // and above are sent to Sentry as events.
                    item.MinimumEventLevel = LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    item.DefaultTags.Add("SourceName", Consts.SourceName);
                    item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    // Queries the host while configuring; if that throws, Log.Logger is never
                    // assigned and the constructor's catch logs the error.
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(global::Sentry.Serilog.SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                // InvalidComObjectException is ignored here, as in the release loop below, because host objects
                // may already be released during shutdown.
                Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception exception)
            {
                PluginContext.Log.Error(exception.Message, exception);
            }

            // Pop removes each subscription before disposing it, so a failing Dispose is logged
            // once rather than retried, and the most recently added subscription is released
            // first.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception exception)
                {
                    PluginContext.Log.Error(exception.Message, exception);
                }
            }

            try
            {
                // Unlike the steps above, InvalidComObjectException is not ignored here and is
                // logged like any other error.
                ViewSession.Shutdown();
            }
            catch (Exception exception)
            {
                PluginContext.Log.Error(exception.Message, exception);
            }

            // Flushes pending Sentry events; afterwards Log.Logger is reset to a silent logger, so
            // the final message uses the host log directly.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
