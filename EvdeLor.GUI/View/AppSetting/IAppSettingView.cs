using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.AppSetting
{
    /// <summary>
    /// AppSetting view
    /// </summary>
    public interface IAppSettingView : IChildDialogView
    {
    }
}
