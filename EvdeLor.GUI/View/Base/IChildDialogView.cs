using System.Waf.Applications;

namespace EvdeLor.GUI.View.Base
{
    /// <summary>
    /// Child dailog view interface.
    /// </summary>
    public interface IChildDialogView : IView
    {
        /// <summary>
        /// Validate data
        /// </summary>
        /// <returns>true if data validation success ,false otherwise</returns>
        bool ValidateData();
    }
}
