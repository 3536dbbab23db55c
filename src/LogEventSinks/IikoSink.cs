/*
 * Forwards each Serilog event to the host's log, rendering the message template with the stored
 * format provider and mapping Serilog levels onto the host's Error, Info and Warn methods.
 */
using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            string renderMessage = logEvent.RenderMessage(_formatProvider);
            // The exception is passed only for Error and Fatal events; Debug and Verbose fall through
            // to Warn and drop any exception.
            if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
            {
                // Fatal also satisfies the Error comparison, so it is reported to the host as an
                // error.
                PluginContext.Log.Error(renderMessage, logEvent.Exception);
            }
            else if (logEvent.Level >= LogEventLevel.Error)
            {
                PluginContext.Log.Error(renderMessage);
            }
            else if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(renderMessage);
            }
            else
            {
                // For example, the Warning-level startup message in EntryPoint lands here and is
                // written with Warn.
                PluginContext.Log.Warn(renderMessage);
            }
        }
    }
}
