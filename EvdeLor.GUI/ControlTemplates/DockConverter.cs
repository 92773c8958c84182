/*
 * Converts between DockExt and WPF's Dock in both directions. Justify has no Dock counterpart, so
 * it does not survive a round trip through Dock.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System;
    using System.Windows.Controls;

    public static class DockConverter
    {
        public static Dock Convert(DockExt dock)
        {
            if (dock == DockExt.Bottom)
                return Dock.Bottom;

            if (dock == DockExt.Left)
                return Dock.Left;

            if (dock == DockExt.Right)
                return Dock.Right;

            if (dock == DockExt.Top)
                return Dock.Top;

            // Any DockExt that is not one of the four sides, such as Justify, falls back to
            // Dock.Left.
            return Dock.Left;
        }
        public static DockExt Convert(Dock dock)
        {
            if (dock == Dock.Bottom)
                return DockExt.Bottom;

            if (dock == Dock.Left)
                return DockExt.Left;

            if (dock == Dock.Right)
                return DockExt.Right;

            if (dock == Dock.Top)
                return DockExt.Top;

            // Reached only for a Dock value outside the four sides. Because Justify maps to Left,
            // and Left maps back to DockExt.Left, Justify is not restored.
            return DockExt.Justify;
        }
    }
}
