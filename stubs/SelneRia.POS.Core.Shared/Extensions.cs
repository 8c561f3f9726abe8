// Stand-in for the POS core library: its extension methods.
using System.Windows.Threading;

namespace SelneRia.POS.Core.Shared.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    public static class DispatcherExtensions
    {
        /// <summary>
        /// Lets the dispatcher process the work queued so far, as a busy indicator needs before a long task.
        /// </summary>
        public static void DoEvents(this Dispatcher dispatcher)
        {
            var frame = new DispatcherFrame();
            dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f =>
            {
                ((DispatcherFrame)f).Continue = false;
                return null;
            }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}
