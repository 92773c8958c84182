using System.Waf.Applications;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Advertise
{
    /// <summary>
    /// Advertise View Interface
    /// </summary>
    public interface IAdvertiseView : IChildDialogView, IView
    {
        /// <summary>
        /// Sets the visibility for numeric up down.
        /// </summary>
        /// <param name="bEnabled">The enabled state.</param>
        void SetVisibilityForNumericUpDown(bool bEnabled);
    }
}
