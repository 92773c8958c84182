using System.Waf.Applications;

namespace EvdeLor.Front.View.Base
{
    /// <summary>
    /// Child dialog view interface.
    /// </summary>
    public interface IChildDialogView : IView
    {
        /// <summary>
        /// Validate data
        /// </summary>
        /// <returns>true if data validation success, false otherwise</returns>
        bool ValidateData();
    }
}
