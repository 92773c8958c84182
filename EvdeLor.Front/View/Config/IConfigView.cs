using EvdeLor.Front.View.Base;

namespace EvdeLor.Front.View.Config
{
    /// <summary>
    /// The configuration window: back-office address, credentials and device.
    /// </summary>
    public interface IConfigView : IChildDialogView
    {
        /// <summary>
        /// Enables the device choice and Save once the back office answered.
        /// </summary>
        void UpdateGUI();
    }
}
