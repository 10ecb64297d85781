/*
 * Adds one application-wide WinForms message filter. For each message in the mouse range it sees,
 * the filter calls every registered handler with the message and Control.MousePosition, then lets
 * the message through. InstallHook adds the filter, and later calls only swap the log writer.
 * AddMouseHandler registers handlers, and RemoveHook takes the filter out again once the handler
 * list is empty. The Handlers list is also the lock object that guards the filter and log fields.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TelteBex;

namespace MouseHooks
{
    /// <summary>
    /// Tells its handlers of every mouse message that reaches the program's windows, with the
    /// screen position of the mouse, before the window itself gets the message.
    /// </summary>
    public static class MouseHookService
    {
        public enum MouseMessage
        {
            WM_MOUSEMOVE = 0x0200,
            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_RBUTTONDOWN = 0x0204,
            WM_RBUTTONUP = 0x0205,
            WM_MBUTTONDOWN = 0x0207,
            WM_MBUTTONUP = 0x0208,
            WM_MOUSEWHEEL = 0x020A
        }

        public delegate void MouseMessageHandler(MouseMessage message, Point point);

        private static readonly List<MouseMessageHandler> Handlers = new List<MouseMessageHandler>();
        private static MessageFilter filter;
        private static ILogWriter log;

        public static void InstallHook(ILogWriter logWriter)
        {
            lock (Handlers)
            {
                log = logWriter;
                // A second call keeps the existing filter, so messages are not reported twice. It
                // only replaces the log writer and returns before logging.
                if (filter != null) return;
                filter = new MessageFilter();
                Application.AddMessageFilter(filter);
            }
            log.Write(3, "MouseHookService.InstallHook: mouse hook installed");
        }

        public static void AddMouseHandler(MouseMessageHandler handler)
        {
            lock (Handlers) Handlers.Add(handler);
        }

        /// <summary>
        /// Removes the handler; the hook goes when the last handler has gone.
        /// </summary>
        public static void RemoveHook(MouseMessageHandler handler)
        {
            lock (Handlers)
            {
                Handlers.Remove(handler);
                // The filter stays while any handler remains. With no filter there is nothing to
                // remove, and nothing is logged.
                if (Handlers.Count > 0 || filter == null) return;
                Application.RemoveMessageFilter(filter);
                filter = null;
            }
            if (log != null) log.Write(3, "MouseHookService.RemoveHook: mouse hook removed");
        }

        private class MessageFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                // Every value from 0x0200 to 0x020A passes this range test, including values such
                // as 0x0203 that MouseMessage does not name. Such values still reach the handlers,
                // cast to the enum.
                if (m.Msg < (int)MouseMessage.WM_MOUSEMOVE || m.Msg > (int)MouseMessage.WM_MOUSEWHEEL) return false;
                MouseMessageHandler[] handlers;
                // Handlers are copied under the lock and called outside it. A handler may
                // therefore add or remove handlers without deadlocking or changing the list while
                // it is being walked.
                lock (Handlers) handlers = Handlers.ToArray();
                foreach (MouseMessageHandler handler in handlers)
                    handler((MouseMessage)m.Msg, Control.MousePosition);
                // Returning false never swallows the message, so the window still gets it after
                // the handlers have run.
                return false;
            }
        }
    }
}
