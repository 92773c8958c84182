/*
 * Sizes and places a WPF window to exactly cover a given screen rectangle.
 */
using System.Drawing;
using System.Windows;

public static class WindowExt
{
    public static void MaximizeTo(this Window window, Rectangle screenWorkingArea)
    {
        // Before load, Manual startup location makes WPF keep the Left and Top set below.
        if (!window.IsLoaded)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
        }

        window.Left = screenWorkingArea.Left;
        window.Top = screenWorkingArea.Top;
        window.Width = screenWorkingArea.Width;
        window.Height = screenWorkingArea.Height;
    }
}
