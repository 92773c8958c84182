/*
 * Declares a resource child dialog whose caller can show or hide three of its controls
 * independently.
 */
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Resource
{
    public interface IResourceView : IChildDialogView
    {
        void SetVisibilityForWebBrowserTextBox(bool bVisible);

        void SetVisibilityForBrowseButton(bool bVisible);

        void SetVisibilityForAdvancedConfigurationButton(bool bVisible);
    }
}
