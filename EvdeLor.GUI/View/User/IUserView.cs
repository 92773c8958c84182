using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.User
{
    /// <summary>
    /// User view
    /// </summary>
    public interface IUserView : IChildDialogView
    {
    }
}
