using System.Windows.Controls;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Resource
{
    /// <summary>
    /// Text box settings screen, kept separate from the layout editor.
    /// </summary>
    public interface IAdvancedConfigurationView : IChildDialogView
    {
        /// <summary>
        /// this function will clear the text box preview
        /// </summary>
        void ClearTextBoxPreview();

        /// <summary>
        /// This will Load the layout
        /// </summary>
        void LoadTextBoxLayout();

        void ClearPropertyGrid();

        void AddChildrenToTextBoxPreview(Canvas pCanvas);

        /// <summary>
        /// Turns markup text into a canvas, which can then be passed to
        /// AddChildrenToTextBoxPreview.
        /// </summary>
        Canvas GetCanvasFromXaml(string pXaml);

        string GetLayoutXml();
    }
}
