using System.Windows.Controls;
using EvdeLor.Front.View.Base;

namespace EvdeLor.Front.View.Screen
{
    /// <summary>
    /// The display window. Its methods are called from timer and WCF threads as well, so the
    /// window runs them on its own dispatcher.
    /// </summary>
    public interface IDisplayScreenView : IChildDialogView
    {
        void ClearDisplayScreen();

        /// <summary>
        /// Shows the layout canvas; GetLayoutCanvas returns this same canvas.
        /// </summary>
        void ShowLayoutCanvas(Canvas pCanvas);

        Canvas GetLayoutCanvas();

        /// <summary>
        /// Fills the order controls of the layout from the view model's current order.
        /// </summary>
        void UpdateOrderGrid();

        void UpdateChangeSumControl(string pChangeSum);
    }
}
