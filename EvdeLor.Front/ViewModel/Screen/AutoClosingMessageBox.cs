using System;
using System.Threading;
using System.Windows;
using System.Runtime.InteropServices;

namespace EvdeLor.Front.ViewModel.Screen
{
    /// <summary>
    /// Shows a blocking MessageBox and closes it by window caption once the timeout in milliseconds
    /// passes.
    /// </summary>
    public class AutoClosingMessageBox
    {
          System.Threading.Timer _timeoutTimer;
          string _caption;
          const int WM_CLOSE = 0x0010;
          [DllImport("user32.dll", SetLastError = true)]
          static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
          [DllImport("user32.dll", CharSet = CharSet.Auto)]
          static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
          AutoClosingMessageBox(string text, string caption, int timeout)
          {
            _caption = caption;
            // One-shot timer: fires once after timeout, never repeats. Started before Show because
            // Show blocks until the box closes; disposed once it returns, so a box closed early
            // leaves no timer to close another window later.
            _timeoutTimer = new System.Threading.Timer(OnTimerElapsed,
                null, timeout, System.Threading.Timeout.Infinite);
            MessageBox.Show(text, caption);
            _timeoutTimer.Dispose();
          }
          public static void Show(string text, string caption, int timeout)
          {
            new AutoClosingMessageBox(text, caption, timeout);
          }
          void OnTimerElapsed(object state)
          {
                // Looks the box up by caption and the dialog window class (#32770) message boxes
                // have, so a window of another kind with the same title is not closed instead.
                IntPtr mbWnd = FindWindow("#32770", _caption);
                if (mbWnd != IntPtr.Zero)
                    SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
             // Disposed here too, for a box still open when the timer fires.
             _timeoutTimer.Dispose();
          }
    }
}
