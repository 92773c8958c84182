/*
 * Supplies the Xceed PropertyGrid with a multi-line TextBox whose Text is bound to the edited
 * property item's Value, so the grid can show and edit a free-text entry.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace EvdeLor.GUI.ControlTemplates
{
    /// <summary>
    /// Content Editor Class to Set content for propertygrid
    /// </summary>
    public class ContentEditor : ITypeEditor
    {
        /// <summary>
        /// Resolve Editor
        /// </summary>
        /// <param name="propertyItem">Property Item</param>
        /// <returns></returns>
        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            // AcceptsReturn lets Enter insert a line break and Wrap folds long lines.
            var txtEditor = new TextBox()
            {
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true
            };

            // Read-only items bind OneWay so typing never reaches the source; others bind TwoWay,
            // the PropertyChanged trigger pushes each keystroke, and setter exceptions or
            // IDataErrorInfo errors show as validation errors.
            var b = new Binding("Value")
            {
                Source = propertyItem,
                ValidatesOnExceptions = true,
                ValidatesOnDataErrors = true,
                Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            BindingOperations.SetBinding(txtEditor, TextBox.TextProperty, b);
            return txtEditor;
        }
    }
}
