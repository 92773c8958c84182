/*
 * Declares a preview child dialog whose only extra operation sets its resolution.
 */
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Layout
{
    public interface IPreviewView : IChildDialogView
    {
        void SetResolution();
    }
}
