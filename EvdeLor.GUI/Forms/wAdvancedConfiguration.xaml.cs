/*
 * Loads a text-block layout from XAML held by the view model, shows it on a preview canvas, and
 * copies the inner control's size, position, font, text and colours into a TextBoxTemplate shown
 * in a property grid. Each edit in the grid is first checked by ValidatePropertyGrid and, if
 * accepted, applied to the matching control on the preview canvas by
 * HandlePropertyChangeOfTextBlockCtrl. GetLayoutXml serializes the edited preview back to XAML.
 * The view model must be taken from DataContext in the Loaded handler before LoadTextBoxLayout or
 * any grid edit runs.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

using MahApps.Metro.Controls;

using Xceed.Wpf.Toolkit.PropertyGrid;

using GarbeRel.CommonUtility.ValidationRules;

using EvdeLor.GUI.ViewModel.Resource;
using EvdeLor.CommonUI;
using EvdeLor.GUI.ControlTemplates;
using EvdeLor.GUI.View.Resource;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wAdvancedConfiguration.xaml
    /// </summary>
    public partial class wAdvancedConfiguration : MetroWindow, IAdvancedConfigurationView
    {
        /// <summary>
        /// Null until OnAdvancedConfigurationLoaded assigns it, so LoadTextBoxLayout and the
        /// property handlers depend on the Loaded event having fired.
        /// </summary>
        AdvancedConfigurationViewModel moAdvancedConfigurationViewModel;

        public wAdvancedConfiguration()
        {
            InitializeComponent();
        }

        #region Public Methods
        /// <summary>
        /// This method clears the canvas control
        /// </summary>
        public void ClearTextBoxPreview()
        {
            // Keeps the preview to a single child, which GetLayoutXml and the change handler reach
            // as Children[0].
            cTextBoxPreview.Children.Clear();
        }

        /// <summary>
        /// This method loads the textbox layout for editing
        /// </summary>
        public void LoadTextBoxLayout()
        {
            ClearTextBoxPreview();
            // The parsed root must be a Canvas whose first child is a ucResourceTextBlock with a
            // TextBlock as content; the casts below throw otherwise.
            Canvas oCanvasFromXaml = GetCanvasFromXaml(moAdvancedConfigurationViewModel.TextBlockXaml);

            ucResourceTextBlock oInnerCtrl = (ucResourceTextBlock)((oCanvasFromXaml.Children[0]));
            TextBlock oInnerTextBlock = (TextBlock)oInnerCtrl.Content;
            // The parsed canvas becomes the preview's only child, so later edits to its controls
            // are visible and are what GetLayoutXml saves.
            AddChildrenToTextBoxPreview(oCanvasFromXaml);
            TextBoxTemplate oTextBlockTemplate = new TextBoxTemplate();

            // Looks the control up by name in the parsed canvas; the type test matches
            // ucResourceTextBlock exactly, not derived types.
            object oUiElement = oCanvasFromXaml.FindName(oInnerCtrl.Name);
            if (oUiElement != null && oUiElement.GetType() == typeof(ucResourceTextBlock))
            {
                ucResourceTextBlock oTextBlock = (ucResourceTextBlock)(oUiElement);
                oTextBlockTemplate.Height = oTextBlock.Height;
                oTextBlockTemplate.Width = oTextBlock.Width;
                oTextBlockTemplate.Name = oTextBlock.Name;
                // Canvas attached properties are read from the control itself, so the grid shows
                // its position and stacking order within the canvas.
                oTextBlockTemplate.CanvasLeft = Canvas.GetLeft(oTextBlock);
                oTextBlockTemplate.CanvasTop = Canvas.GetTop(oTextBlock);
                oTextBlockTemplate.ZIndex = Canvas.GetZIndex(oTextBlock);

                TextBlock oTextBlockChild = (TextBlock)oTextBlock.Content;
                oTextBlockTemplate.FontSize = oTextBlockChild.FontSize;
                oTextBlockTemplate.FontFamily = oTextBlockChild.FontFamily;
                oTextBlockTemplate.FontStyle = oTextBlockChild.FontStyle;
                oTextBlockTemplate.FontWeight = oTextBlockChild.FontWeight;
                oTextBlockTemplate.Message = oTextBlockChild.Text;
                oTextBlockTemplate.TextAlignment = oTextBlockChild.TextAlignment;
                oTextBlockTemplate.TextWrapping = oTextBlockChild.TextWrapping;
                // Foreground, background and border must be SolidColorBrush; the template stores
                // only the plain Color, which the change handler turns back into a brush.
                SolidColorBrush oForeground = (SolidColorBrush)oTextBlockChild.Foreground;
                oTextBlockTemplate.Foreground = oForeground.Color;

                SolidColorBrush oBackground = (SolidColorBrush)oTextBlockChild.Background;
                oTextBlockTemplate.Background = oBackground.Color;

                SolidColorBrush oBorderBrush = (SolidColorBrush)oTextBlock.BorderBrush;
                oTextBlockTemplate.BorderBrush = oBorderBrush.Color;

                // Selecting the template fills the grid; edits to it raise
                // OnControlPropertiesPropertyValueChanged.
                this.pgControlProperties.SelectedObject = oTextBlockTemplate;
            }
        }

        /// <summary>
        /// This method creates an XML file for the layout on the canvas
        /// </summary>
        /// <returns></returns>
        public string GetLayoutXml()
        {
            // Serializes the canvas added by LoadTextBoxLayout, including every change applied
            // from the grid since.
            return XamlWriter.Save(cTextBoxPreview.Children[0]);
        }

        /// <summary>
        /// This method clears the grid
        /// </summary>
        public void ClearPropertyGrid()
        {
            // Only disables the grid; its selected object stays in place.
            this.pgControlProperties.IsEnabled = false;
        }

        /// <summary>
        /// This method handles the change in property values in the grid for the textblock controls
        /// </summary>
        /// <param name="pResourceTextBlockCtrl"></param>
        /// <param name="e"></param>
        private void HandlePropertyChangeOfTextBlockCtrl(ucResourceTextBlock pResourceTextBlockCtrl, PropertyValueChangedEventArgs e)
        {
            // Matches on the upper-cased property name from TextBoxTemplate, so case does not
            // matter; names without a case leave the control unchanged.
            switch (((PropertyItem)e.OriginalSource).PropertyDescriptor.Name.ToUpper())
            {
                case "HEIGHT":
                    pResourceTextBlockCtrl.Height = (double)e.NewValue;
                    break;
                case "WIDTH":
                    pResourceTextBlockCtrl.Width = (double)e.NewValue;
                    break;
                case "ZINDEX":
                    // ZIndex arrives as an int, unlike the double-valued size and position
                    // properties.
                    Canvas.SetZIndex(pResourceTextBlockCtrl, (int)e.NewValue);
                    break;
                case "CANVASLEFT":
                    Canvas.SetLeft(pResourceTextBlockCtrl, (double)e.NewValue);
                    break;
                case "CANVASTOP":
                    Canvas.SetTop(pResourceTextBlockCtrl, (double)e.NewValue);
                    break;
                case "FONTFAMILY":
                    ((TextBlock)pResourceTextBlockCtrl.Content).FontFamily = (System.Windows.Media.FontFamily)e.NewValue;
                    break;
                case "FONTSIZE":
                    ((TextBlock)pResourceTextBlockCtrl.Content).FontSize = (double)e.NewValue;
                    break;
                case "FONTSTYLE":
                    ((TextBlock)pResourceTextBlockCtrl.Content).FontStyle = (System.Windows.FontStyle)e.NewValue;
                    break;
                case "FONTWEIGHT":
                    ((TextBlock)pResourceTextBlockCtrl.Content).FontWeight = (System.Windows.FontWeight)e.NewValue;
                    break;
                case "MESSAGE":
                    TextBlock oTextBlockChild = (TextBlock)pResourceTextBlockCtrl.Content;
                    oTextBlockChild.Text = (String)e.NewValue;
                    // Text over 1000 characters is cut back, e.g. a 1200-character message shows a
                    // warning and keeps its first 1000 characters.
                    if (oTextBlockChild.Text.Length > 1000)
                    {
                        moAdvancedConfigurationViewModel.MessageService.ShowWarning(this, Properties.Resource.ErrorTextMessage);
                        oTextBlockChild.Text = oTextBlockChild.Text.Substring(0, 1000);
                    }
                    // The view model receives the text after any truncation, so it matches what
                    // the preview shows.
                    moAdvancedConfigurationViewModel.ResourceTextBox = oTextBlockChild.Text;
                    break;
                case "TEXTALIGNMENT":
                    ((TextBlock)pResourceTextBlockCtrl.Content).TextAlignment = (System.Windows.TextAlignment)e.NewValue;
                    break;
                case "TEXTWRAPPING":
                    ((TextBlock)pResourceTextBlockCtrl.Content).TextWrapping = (System.Windows.TextWrapping)e.NewValue;
                    break;
                case "FOREGROUND":
                    TextBlock oForegroundTextBlock = (TextBlock)pResourceTextBlockCtrl.Content;
                    BrushConverter oForegroundConverter = new BrushConverter();
                    System.Windows.Media.Color oForeApplyTextBlockColor = (System.Windows.Media.Color)e.NewValue;
                    // Color.ToString gives a hex string such as #FF000000, which BrushConverter
                    // parses into a new brush.
                    oForegroundTextBlock.Foreground = (System.Windows.Media.Brush)oForegroundConverter.ConvertFromString(oForeApplyTextBlockColor.ToString());
                    break;
                case "BACKGROUND":
                    TextBlock oBackgroundTextBlock = (TextBlock)pResourceTextBlockCtrl.Content;
                    BrushConverter oBackgroundConverter = new BrushConverter();
                    System.Windows.Media.Color oBackApplyTextBlockColor = (System.Windows.Media.Color)e.NewValue;
                    oBackgroundTextBlock.Background = (System.Windows.Media.Brush)oBackgroundConverter.ConvertFromString(oBackApplyTextBlockColor.ToString());
                    break;
                case "BORDERBRUSH":
                    BrushConverter oBorderConverter = new BrushConverter();
                    System.Windows.Media.Color oBorderApplyTextBlockColor = (System.Windows.Media.Color)e.NewValue;
                    // The border colour goes on the outer control, not on the inner TextBlock,
                    // matching where LoadTextBoxLayout read it.
                    pResourceTextBlockCtrl.BorderBrush = (System.Windows.Media.Brush)oBorderConverter.ConvertFromString(oBorderApplyTextBlockColor.ToString());
                    break;
            }
        }

        /// <summary>
        /// This method highlights the error in the textboxes
        /// </summary>
        /// <param name="pTb">Control to mark</param>
        /// <param name="pErrorMessage">Error message to be displayed</param>
        private void MarkInvalid(Control pTb, string pErrorMessage)
        {
            // Flags the editor's Value binding by hand so the grid shows the message. No binding
            // rule clears it; ValidatePropertyGrid clears it once a valid value is entered.
            var oValidationError = new ValidationError(
               new BaseValidationRule(), pTb.GetBindingExpression(CustomPropertyItem.ValueProperty));

            oValidationError.ErrorContent = pErrorMessage;
            Validation.MarkInvalid(
                    pTb.GetBindingExpression(CustomPropertyItem.ValueProperty), oValidationError);

        }

        /// <summary>
        /// This method performs the validation of data to be inserted in the database
        /// </summary>
        /// <returns></returns>
        public bool ValidateData()
        {
            // Always succeeds; values are checked one edit at a time in ValidatePropertyGrid
            // instead.
            return true;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// This method is used to add children to the canvas
        /// </summary>
        /// <param name="pCanvas">canvas Object</param>
        public void AddChildrenToTextBoxPreview(Canvas pCanvas)
        {
            cTextBoxPreview.Children.Add(pCanvas);//loadAsync returns a canvas or its a serializedChild Object - for now its a canvas
            XamlWriter.Save(cTextBoxPreview);
        }

        /// <summary>
        /// This method converts a xaml string to a canvas object
        /// </summary>
        /// <param name="pXaml"></param>
        /// <returns></returns>
        public Canvas GetCanvasFromXaml(string pXaml)
        {
            // A null XAML string yields null rather than an exception.
            if (pXaml == null)
            {
                return null;
            }
            // The XAML is encoded as UTF-8 into memory; the reader is used only for its
            // BaseStream, which is this same memory stream.
            var oMemoryStream = new MemoryStream(Encoding.UTF8.GetBytes(pXaml));
            var oSR = new StreamReader(oMemoryStream);
            XamlReader oXamlReader = new XamlReader();

            // The root object returned by XamlReader must be a Canvas or the cast throws.
            return (Canvas)oXamlReader.LoadAsync(oSR.BaseStream);
        }

        /// <summary>
        /// This method is used to perform the validation on the textboxes
        /// </summary>
        /// <param name="e">To get the property name, value, type</param>
        /// <returns></returns>
        private bool ValidatePropertyGrid(PropertyValueChangedEventArgs e)
        {
            CustomPropertyItem oOriginator = (CustomPropertyItem)e.OriginalSource;

            // Uses the grid item's display name, while the change handler uses the property
            // descriptor name; both are upper-cased before matching.
            switch (oOriginator.DisplayName.ToUpper())
            {
                case "HEIGHT":
                    // Zero is allowed, only null or negative heights are rejected.
                    if (e.NewValue == null || (double)e.NewValue < 0)
                    {
                        MarkInvalid(oOriginator, EvdeLor.GUI.Properties.Resource.ErrorHeight);
                        return false;
                    }
                    break;
                case "WIDTH":
                    if (e.NewValue == null || (double)e.NewValue < 0)
                    {
                        MarkInvalid(oOriginator, EvdeLor.GUI.Properties.Resource.ErrorWidth);
                        return false;
                    }
                    break;
                case "FONTSIZE":
                    // Accepts sizes above 0 up to 1000, e.g. 0 and 1000.5 are rejected while 1000
                    // passes.
                    if (e.NewValue == null || (double)e.NewValue <= 0 || (double)e.NewValue > 1000)
                    {
                        MarkInvalid(oOriginator, EvdeLor.GUI.Properties.Resource.ErrorFontSize);
                        return false;
                    }
                    break;
                // Message and label content pass here without checks; message length is limited
                // later when the value is applied.
                case "MESSAGE":
                    break;
                case "LABELCONTENT":
                    break;
                default:
                    break;
            }
            // Reached by every accepted value, removing any mark left by an earlier rejected entry
            // for the same grid item.
            Validation.ClearInvalid(oOriginator.GetBindingExpression(CustomPropertyItem.ValueProperty));
            return true;
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// [EventHandler] Method is called when the form loads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAdvancedConfigurationLoaded(object sender, RoutedEventArgs e)
        {
            // The DataContext must already be an AdvancedConfigurationViewModel when the window
            // loads; the layout is built right after it is stored.
            moAdvancedConfigurationViewModel = (AdvancedConfigurationViewModel)this.DataContext;
            LoadTextBoxLayout();
        }

        /// <summary>
        /// [EventHandler]Method is called when value changes in the properties grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnControlPropertiesPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Rejected values stop here, so the preview keeps its last valid state while the grid
            // shows the marked error.
            if (!ValidatePropertyGrid(e))
            {
                return;
            }
            // Only a TextBoxTemplate selection maps to a preview control; other selected objects
            // are ignored.
            if (this.pgControlProperties.SelectedObject is TextBoxTemplate)
            {
                TextBoxTemplate oSelectedObject = (TextBoxTemplate)(this.pgControlProperties.SelectedObject);
                // Finds the control named in the template inside the canvas held as the preview's
                // first child.
                ucResourceTextBlock oTextBoxPreview = (ucResourceTextBlock)((Canvas)cTextBoxPreview.Children[0]).FindName(oSelectedObject.Name);
                // Null values that validation let through, such as a cleared editor for an
                // unchecked property, leave the control unchanged.
                if (e.NewValue == null)
                {
                    return;
                }
                HandlePropertyChangeOfTextBlockCtrl(oTextBoxPreview, e);
            }
        }

        #endregion
    }
}
