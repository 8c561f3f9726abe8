// Stand-in for the POS core library: the log that the program writes its errors to.
using System;
using System.IO;
using SelneRia.POS.Core.Shared.Services;

namespace SelneRia.POS.Core.Shared.Service.Logging
{
    public interface ILogger
    {
        void WriteError(string message);

        void WriteException(Exception exception);
    }

    public class TraceLogger : ILogger
    {
        private readonly string path;

        public TraceLogger(string fileName, string folder)
        {
            Directory.CreateDirectory(folder);
            path = Path.Combine(folder, fileName);
        }

        public void WriteError(string message)
        {
            Write("ERROR", message);
        }

        public void WriteException(Exception exception)
        {
            Write("EXCEPTION", exception.ToString());
        }

        private void Write(string level, string message)
        {
            lock (path)
            {
                File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
            }
        }
    }

    /// <summary>
    /// Writes through the ILogger registered in the ServiceProvider; nothing is written before one is registered.
    /// </summary>
    public static class Logger
    {
        public static void WriteError(string message)
        {
            Current?.WriteError(message);
        }

        public static void WriteException(Exception exception)
        {
            Current?.WriteException(exception);
        }

        private static ILogger Current
        {
            get { return (ILogger)ServiceProvider.Instance.GetService(typeof(ILogger)); }
        }
    }
}
