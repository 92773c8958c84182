using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Theme
{
    /// <summary>
    /// Theme view
    /// </summary>
    public interface IThemeView : IChildDialogView
    {
    }
}
