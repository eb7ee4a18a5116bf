// Stand-in for the global keyboard hook. The real one hooks every key pressed on the desktop
// through user32, which Mono does not have; this one hears only the keys pressed in this
// program's own windows, through a message filter, and swallows a key whose Handled was set.
using System.Windows.Forms;

namespace Utilities
{
    /// <summary>
    /// Raises KeyDown and KeyUp for the keys pressed in this program's windows
    /// </summary>
    public class globalKeyboardHook : IMessageFilter
    {
        #region Private Variables
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;

        private static globalKeyboardHook instance;
        #endregion

        #region Events
        /// <summary>
        /// Fires when a key is pressed
        /// </summary>
        public event KeyEventHandler KeyDown;

        /// <summary>
        /// Fires when a key is released
        /// </summary>
        public event KeyEventHandler KeyUp;
        #endregion //Events

        /// <summary>
        /// The one hook, registered as a message filter on first use
        /// </summary>
        public static globalKeyboardHook Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new globalKeyboardHook();
                    Application.AddMessageFilter(instance);
                }
                return instance;
            }
        }

        /// <summary>
        /// Raises the key events for keyboard messages
        /// </summary>
        /// <param name="m">Message about to be dispatched</param>
        /// <returns>true if the key was handled and must be swallowed</returns>
        public bool PreFilterMessage(ref Message m)
        {
            KeyEventHandler handler;
            if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
                handler = KeyDown;
            else if (m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP)
                handler = KeyUp;
            else
                return false;

            if (handler == null)
                return false;

            KeyEventArgs e = new KeyEventArgs((Keys)(m.WParam.ToInt64() & (long)Keys.KeyCode) | Control.ModifierKeys);
            handler(this, e);
            return e.Handled;
        }
    }
}
