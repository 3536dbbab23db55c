// Stand-in for iikoFront itself, the host that loads the plug-in: its terminal log writes one line
// of level and message a call, and its operations answer with the terminal and restaurant it was given.
using System;
using System.IO;
using Resto.Front.Api;

namespace Stubs
{
    public sealed class FrontHost : ILog, IOperationService
    {
        private readonly TextWriter _writer;
        private readonly Terminal _terminal;
        private readonly Restaurant _restaurant;

        public FrontHost(TextWriter writer, Terminal terminal, Restaurant restaurant)
        {
            _writer = writer;
            _terminal = terminal;
            _restaurant = restaurant;
        }

        public void Info(string message) => _writer.WriteLine("INFO " + message);
        public void Warn(string message) => _writer.WriteLine("WARN " + message);
        public void Error(string message) => _writer.WriteLine("ERROR " + message);
        public void Error(string message, Exception exception) => Error(message + " " + exception.GetType().Name);
        public Terminal GetHostTerminal() => _terminal;
        public Restaurant GetHostRestaurant() => _restaurant;
    }
}
