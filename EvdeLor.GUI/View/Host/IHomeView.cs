using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Host
{
    /// <summary>
    /// Home (main window) view
    /// </summary>
    public interface IHomeView : IChildDialogView
    {
    }
}
