using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Device
{
    /// <summary>
    /// Device view
    /// </summary>
    public interface IDeviceView : IChildDialogView
    {
    }
}
