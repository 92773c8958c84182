/*
 * Edits one banner or standby layout as a live WPF canvas. Init loads the canvas from
 * LayoutModel's XAML and the ControlXmlTemplate list from its control XML, so LayoutModel must be
 * set before Init runs. Each list entry's ControlId is the Name of an element registered on the
 * canvas, which is how selection finds the element to read. Selecting an entry builds a
 * property-grid template from that element's current values, and UpdateSelectedControl writes grid
 * edits back onto the element. SaveLayout writes the view's XAML and the serialized list back to
 * LayoutModel; Preview opens a separate window on a copy of the same XAML.
 */
namespace EvdeLor.GUI.ViewModel.Layout
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Waf.Applications;

    using GarbeRel.CommonUtility.Helper;

    using EvdeLor.BAL.Model;
    using EvdeLor.CommonUI;
    using EvdeLor.GUI.ControlTemplates;
    using EvdeLor.GUI.Forms;
    using EvdeLor.GUI.Properties;
    using EvdeLor.GUI.View.Base;
    using EvdeLor.GUI.View.Layout;

    /// <summary>
    /// View model of the layout designer: the layout canvas (LayoutXml), its control list
    /// (ControlXml) and the template of the selected control shown in the property grid.
    /// Nothing is written to LayoutModel until Save.
    /// </summary>
    public class LayoutViewModel : Base.ViewModel
    {
        private LayoutModel _layoutModel;
        private string _formTitle;
        /// <summary>
        /// Resolution parts are held as text and parsed only in SetResolution, so a value that is
        /// not a number is stored here but never reaches the canvas.
        /// </summary>
        private string _resolutionWidth;
        private string _resolutionHeight;
        private bool _isLandscape;
        /// <summary>
        /// Replaced as a whole by LoadLayout and changed in place by AddControl and DeleteControl,
        /// so the view is refreshed explicitly after each in-place change.
        /// </summary>
        private List<ControlXmlTemplate> _controlList;
        private ControlXmlTemplate _selectedControl;
        private PropertyGridBaseClass _selectedTemplate;

        public LayoutViewModel(IChildDialogView view)
            : base(view)
        {
            // DeleteControl uses this service to ask for confirmation.
            this.MessageService = new System.Waf.Presentation.Services.MessageService();
        }

        /// <summary>
        /// Banner or standby layout; hides the base Add/Edit mode.
        /// </summary>
        public new AdTypeMode ViewMode { get; set; }

        public LayoutModel LayoutModel
        {
            get { return _layoutModel; }
            set
            {
                _layoutModel = value;
                RaisePropertyChanged("LayoutModel");
            }
        }

        public string FormTitle
        {
            get { return _formTitle; }
            set
            {
                _formTitle = value;
                RaisePropertyChanged("FormTitle");
            }
        }

        public string ResolutionWidth
        {
            get { return _resolutionWidth; }
            set
            {
                _resolutionWidth = value;
                RaisePropertyChanged("ResolutionWidth");
            }
        }

        public string ResolutionHeight
        {
            get { return _resolutionHeight; }
            set
            {
                _resolutionHeight = value;
                RaisePropertyChanged("ResolutionHeight");
            }
        }

        public bool IsLandscape
        {
            get { return _isLandscape; }
            set
            {
                _isLandscape = value;
                RaisePropertyChanged("IsLandscape");
            }
        }

        /// <summary>
        /// The canvas being edited; the view shows it in its screen preview.
        /// </summary>
        public Canvas LayoutCanvas { get; private set; }

        public List<ControlXmlTemplate> ControlList
        {
            get { return _controlList; }
            set
            {
                _controlList = value;
                RaisePropertyChanged("ControlList");
            }
        }

        /// <summary>
        /// The control chosen in the existing controls list; setting it loads its template.
        /// </summary>
        public ControlXmlTemplate SelectedControl
        {
            get { return _selectedControl; }
            set
            {
                _selectedControl = value;
                RaisePropertyChanged("SelectedControl");
                OnSelectedControlChanged();
            }
        }

        /// <summary>
        /// The canvas element of the selected control, or null.
        /// </summary>
        public FrameworkElement SelectedElement { get; private set; }

        public PropertyGridBaseClass SelectedTemplate
        {
            get { return _selectedTemplate; }
            set
            {
                _selectedTemplate = value;
                RaisePropertyChanged("SelectedTemplate");
            }
        }

        public DelegateCommand AddImageCommand { get; set; }

        public DelegateCommand AddTextBoxCommand { get; set; }

        public DelegateCommand DeleteCommand { get; set; }

        public DelegateCommand ResetCommand { get; set; }

        public DelegateCommand PreviewCommand { get; set; }

        public void Init()
        {
            // The commands exist only once Init has run.
            AddImageCommand = new DelegateCommand(AddImage);
            AddTextBoxCommand = new DelegateCommand(AddTextBox);
            DeleteCommand = new DelegateCommand(DeleteControl);
            ResetCommand = new DelegateCommand(ResetLayout);
            PreviewCommand = new DelegateCommand(Preview);
            // SaveCommand comes from the base view model and is pointed at SaveLayout here.
            SaveCommand = new DelegateCommand(SaveLayout);
            // A null LayoutXml makes XamlReader.Parse throw, so the model must already carry its
            // XAML.
            LoadLayout(LayoutModel.LayoutXml, LayoutModel.ControlXml);
        }

        /// <summary>
        /// Sizes the canvas from the theme's resolution, when both parts are numbers.
        /// </summary>
        public void SetResolution()
        {
            double dWidth, dHeight;
            // Both parts must parse or neither side is set: "1920" with "abc" leaves the canvas at
            // the size its XAML gave it. Before the first load LayoutCanvas is null and nothing
            // happens.
            if (LayoutCanvas != null && double.TryParse(ResolutionWidth, out dWidth) && double.TryParse(ResolutionHeight, out dHeight))
            {
                LayoutCanvas.Width = dWidth;
                LayoutCanvas.Height = dHeight;
            }
        }

        #region Layout

        private void LoadLayout(string pLayoutXml, string pControlXml)
        {
            var oView = (ILayoutView)ViewCore;
            // The view's adorner, property grid and preview all refer to the old canvas, so they
            // are cleared before it is replaced.
            oView.RemoveAdorner();
            oView.ClearPropertyGrid();
            oView.ClearScreenPreview();
            // The root element of the XAML must be a Canvas, otherwise the cast throws.
            LayoutCanvas = (Canvas)XamlReader.Parse(pLayoutXml);
            // A canvas without a name scope gets one, so that RegisterName in AddControl and
            // UnregisterName in DeleteControl have a scope to use.
            if (NameScope.GetNameScope(LayoutCanvas) == null)
            {
                NameScope.SetNameScope(LayoutCanvas, new NameScope());
            }
            SetResolution();
            // Empty or null control XML gives an empty list rather than null, because AddControl
            // calls Any and Add on it.
            ControlList = string.IsNullOrEmpty(pControlXml)
                ? new List<ControlXmlTemplate>()
                : SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(pControlXml);
            // The old selection pointed into the discarded canvas.
            SelectedElement = null;
            SelectedTemplate = null;
            oView.AddChildrenToScreenPreview(LayoutCanvas);
            oView.RefreshExistingControlsList();
        }

        /// <summary>
        /// Back to the base template of this layout kind.
        /// </summary>
        private void ResetLayout()
        {
            // A new theme's layouts come from the same base templates.
            var oTheme = new ThemeModel();
            if (ViewMode == AdTypeMode.BannerAdType)
                oTheme.InitBannerLayout();
            else
                oTheme.InitStandByLayout();
            LayoutModel oBase = ViewMode == AdTypeMode.BannerAdType ? oTheme.Layout_BannerAdId : oTheme.Layout_StandByAdId;
            // Reset replaces only the canvas and list in memory; closing without Save therefore
            // keeps the stored layout.
            LoadLayout(oBase.LayoutXml, oBase.ControlXml);
        }

        private void SaveLayout()
        {
            // The canvas gets the theme size first, so the size is current when the view produces
            // the XAML.
            SetResolution();
            LayoutModel.LayoutXml = ((ILayoutView)ViewCore).GetLayoutXml();
            // The list is saved next to the XAML so that each ControlId still matches a name in
            // the saved canvas.
            LayoutModel.ControlXml = SerializationHelper.SerializeObjectsByXmlSerializer(ControlList);
            CloseCommand.Execute(null);
            DialogResult = true;
        }

        private void Preview()
        {
            SetResolution();
            var oView = new wPreview();
            // The preview parses this XAML into its own canvas, so nothing done there affects the
            // designer canvas; it loads images for ImageTemplate entries whose ResourceName is
            // set.
            var oPreviewViewModel = new PreviewViewModel(oView, ((ILayoutView)ViewCore).GetLayoutXml(), ControlList);
            oPreviewViewModel.FormTitle = Resource.TitlePreviewLayout;
            oPreviewViewModel.ResolutionWidth = ResolutionWidth;
            oPreviewViewModel.ResolutionHeight = ResolutionHeight;
            // wPreview sizes itself from width and height only.
            oPreviewViewModel.IsLandscape = IsLandscape;
            oPreviewViewModel.Init();
            oView.DataContext = oPreviewViewModel;
            oPreviewViewModel.OpenView(ViewCore);
        }

        #endregion

        #region Adding controls

        private void AddImage()
        {
            var oImage = new ucImage();
            ((Image)oImage.Content).Stretch = Stretch.Uniform;
            // The type string "ImageTemplate" is the one OnSelectedControlChanged switches on and
            // wPreview filters on when loading images.
            AddControl(oImage, "Image", "ImageTemplate");
        }

        private void AddTextBox()
        {
            var oTextBox = new ucResourceTextBlock();
            var oTextBlock = (TextBlock)oTextBox.Content;
            // These starting values are what OnSelectedControlChanged reads back into the
            // TextBoxTemplate when the new control is selected.
            oTextBlock.FontSize = 20;
            oTextBlock.Foreground = new SolidColorBrush(Colors.Black);
            oTextBlock.Background = new SolidColorBrush(Colors.Transparent);
            oTextBlock.TextWrapping = TextWrapping.Wrap;
            AddControl(oTextBox, "TextBox", "TextBoxTemplate");
        }

        /// <summary>
        /// Places a new control at the top left of the canvas under the first free name
        /// (Image1, Image2, ...), lists it and selects it.
        /// </summary>
        private void AddControl(Control pControl, string pPrefix, string pControlType)
        {
            // The smallest number free on both the canvas and the list is chosen: with Image1 and
            // Image3 present, the new control is Image2. Checking both catches names that appear
            // on only one side.
            int iNumber = 1;
            while (LayoutCanvas.FindName(pPrefix + iNumber) != null || ControlList.Any(v => v.ControlId == pPrefix + iNumber))
            {
                iNumber++;
            }
            pControl.Name = pPrefix + iNumber;
            // The gray one-pixel border keeps an empty 200 by 100 control visible on the canvas.
            pControl.Width = 200;
            pControl.Height = 100;
            pControl.BorderBrush = new SolidColorBrush(Colors.Gray);
            pControl.BorderThickness = new Thickness(1);
            Canvas.SetLeft(pControl, 0);
            Canvas.SetTop(pControl, 0);
            // With 4 children the new control gets index 5, which puts it above every child whose
            // index is at most 4.
            Panel.SetZIndex(pControl, LayoutCanvas.Children.Count + 1);
            LayoutCanvas.Children.Add(pControl);
            // Registering the name lets FindName locate the control for selection and for later
            // name searches.
            LayoutCanvas.RegisterName(pControl.Name, pControl);

            // The empty ResourceName means no image yet; wPreview skips such entries.
            var oControl = new ControlXmlTemplate { ControlId = pControl.Name, ControlType = pControlType, ResourceName = "" };
            ControlList.Add(oControl);
            ((ILayoutView)ViewCore).RefreshExistingControlsList();
            // Going through the property runs OnSelectedControlChanged, which builds and shows the
            // new control's template.
            SelectedControl = oControl;
        }

        /// <summary>
        /// Removes the selected control from the canvas and the control list, after the user
        /// confirms. The advert block stays: the display looks it up by name.
        /// </summary>
        private void DeleteControl()
        {
            // SelectedElement is only non-null when _selectedControl is set, so the short-circuit
            // keeps _selectedControl from being read while null. The confirmation is asked last,
            // so no question appears for a control that cannot be deleted.
            if (SelectedElement == null || _selectedControl.ControlType == "AdvertisementTemplate"
                || !MessageService.ShowYesNoQuestion(ViewCore, Resource.DeleteLayoutConfirmation))
            {
                return;
            }
            var oView = (ILayoutView)ViewCore;
            // The adorner is taken off while the control is still in the visual tree.
            oView.RemoveAdorner();
            LayoutCanvas.Children.Remove(SelectedElement);
            // Unregistering frees the name: after Image1 is deleted, the next image added is named
            // Image1 again.
            LayoutCanvas.UnregisterName(SelectedElement.Name);
            ControlList.Remove(_selectedControl);
            // Clearing the selection through the property also clears SelectedElement and the
            // property grid.
            SelectedControl = null;
            oView.RefreshExistingControlsList();
        }

        #endregion

        #region Selection

        private void OnSelectedControlChanged()
        {
            var oView = (ILayoutView)ViewCore;
            oView.RemoveAdorner();
            // An entry with no matching canvas element, or one that is not a FrameworkElement,
            // counts as no selection.
            SelectedElement = _selectedControl == null ? null : LayoutCanvas.FindName(_selectedControl.ControlId) as FrameworkElement;
            if (SelectedElement == null)
            {
                SelectedTemplate = null;
                oView.ClearPropertyGrid();
                return;
            }

            // Each case builds a fresh template from the element's live values and stores it on
            // the entry, so the grid always shows the canvas as it is now and not an earlier
            // template.
            switch (_selectedControl.ControlType)
            {
                case "ImageTemplate":
                    var oImageTemplate = new ImageTemplate();
                    var oImage = (Image)((ContentControl)SelectedElement).Content;
                    // Canvas images hold no picture, so the source shown is the entry's resource
                    // name.
                    oImageTemplate.Source = _selectedControl.ResourceName;
                    oImageTemplate.Stretch = oImage.Stretch;
                    _selectedControl.ImageTemplate = oImageTemplate;
                    ShowTemplate(oImageTemplate);
                    oView.OnExistingImageControlSelectionChanged();
                    break;
                case "TextBoxTemplate":
                    var oTextBoxTemplate = new TextBoxTemplate();
                    var oTextBlock = (TextBlock)((ContentControl)SelectedElement).Content;
                    oTextBoxTemplate.Message = oTextBlock.Text;
                    oTextBoxTemplate.TextAlignment = oTextBlock.TextAlignment;
                    oTextBoxTemplate.TextWrapping = oTextBlock.TextWrapping;
                    oTextBoxTemplate.Background = ColorOf(oTextBlock.Background);
                    // The empty prefix fills Foreground, FontSize, FontFamily, FontStyle and
                    // FontWeight on the template.
                    FillText(oTextBoxTemplate, "", oTextBlock);
                    _selectedControl.TextBoxTemplate = oTextBoxTemplate;
                    ShowTemplate(oTextBoxTemplate);
                    oView.OnExistingTextBoxControlSelectionChanged();
                    break;
                // The advert block gets only the base layout values from ShowTemplate.
                case "AdvertisementTemplate":
                    _selectedControl.AdvertisementTemplate = new AdvertisementTemplate();
                    ShowTemplate(_selectedControl.AdvertisementTemplate);
                    oView.OnExistingAdvertisementControlSelectionChanged();
                    break;
                case "OrdercontentTemplate":
                    var oOrderTemplate = new OrdercontentTemplate();
                    var oItems = (Control)SelectedElement;
                    oOrderTemplate.Background = ColorOf(oItems.Background);
                    // Line height is read as the TextBlock attached property set on the outer
                    // control.
                    oOrderTemplate.LineHeight = TextBlock.GetLineHeight(oItems);
                    FillText(oOrderTemplate, "", oItems);
                    _selectedControl.OrdercontentTemplate = oOrderTemplate;
                    ShowTemplate(oOrderTemplate);
                    oView.OnExistingOrderContentControlSelectionChanged();
                    break;
                // Each totals case reads a caption and value pair through FillLabels.
                case "TotalTemplate":
                    _selectedControl.TotalTemplate = new TotalTemplate();
                    ShowTemplate(FillLabels(_selectedControl.TotalTemplate));
                    oView.OnExistingTotalControlSelectionChanged();
                    break;
                case "SubTotalTemplate":
                    _selectedControl.SubTotalTemplate = new SubTotalTemplate();
                    ShowTemplate(FillLabels(_selectedControl.SubTotalTemplate));
                    oView.OnExistingSubTotalControlSelectionChanged();
                    break;
                case "TotalDiscountTemplate":
                    _selectedControl.TotalDiscountTemplate = new TotalDiscountTemplate();
                    ShowTemplate(FillLabels(_selectedControl.TotalDiscountTemplate));
                    oView.OnExistingTotalDiscountControlSelectionChanged();
                    break;
                case "PrePaymentTemplate":
                    _selectedControl.PrePaymentTemplate = new PrePaymentTemplate();
                    ShowTemplate(FillLabels(_selectedControl.PrePaymentTemplate));
                    oView.OnExistingPrePaymentControlSelectionChanged();
                    break;
                case "SurChargeTemplate":
                    _selectedControl.SurChargeTemplate = new SurChargeTemplate();
                    ShowTemplate(FillLabels(_selectedControl.SurChargeTemplate));
                    oView.OnExistingSurChargeControlSelectionChanged();
                    break;
                // An unknown control type leaves nothing in the grid.
                default:
                    SelectedTemplate = null;
                    oView.ClearPropertyGrid();
                    break;
            }
        }

        /// <summary>
        /// Fills the base layout properties from the selected element and hands the template
        /// to the view's property grid.
        /// </summary>
        private void ShowTemplate(PropertyGridBaseClass pTemplate)
        {
            pTemplate.Name = SelectedElement.Name;
            // An unset (NaN) Width falls back to the rendered width, which is 0 for an element
            // that has not been laid out yet.
            pTemplate.Width = double.IsNaN(SelectedElement.Width) ? SelectedElement.ActualWidth : SelectedElement.Width;
            pTemplate.Height = double.IsNaN(SelectedElement.Height) ? SelectedElement.ActualHeight : SelectedElement.Height;
            // An unset Canvas.Left or Canvas.Top reads as NaN and is shown as 0.
            pTemplate.CanvasLeft = double.IsNaN(Canvas.GetLeft(SelectedElement)) ? 0 : Canvas.GetLeft(SelectedElement);
            pTemplate.CanvasTop = double.IsNaN(Canvas.GetTop(SelectedElement)) ? 0 : Canvas.GetTop(SelectedElement);
            pTemplate.ZIndex = Panel.GetZIndex(SelectedElement);
            if (SelectedElement is Control)
            {
                // Only Controls have a BorderBrush; a brush that is not solid shows as
                // Transparent.
                pTemplate.BorderBrush = ColorOf(((Control)SelectedElement).BorderBrush);
            }
            SelectedTemplate = pTemplate;
        }

        /// <summary>
        /// The order totals are a DockPanel of a caption label and a value label, as the display fills them.
        /// </summary>
        private PropertyGridBaseClass FillLabels(PropertyGridBaseClass pTemplate)
        {
            // The panel needs at least two children: index 0 is the caption and index 1 the value,
            // otherwise the index or cast throws.
            var oPanel = (Panel)SelectedElement;
            var oLabel = (Label)oPanel.Children[0];
            var oValue = (Label)oPanel.Children[1];
            SetTemplateValue(pTemplate, "LabelContent", oLabel.Content);
            SetTemplateValue(pTemplate, "LabelBackground", ColorOf(oLabel.Background));
            SetTemplateValue(pTemplate, "ValueBackground", ColorOf(oValue.Background));
            // DockConverter turns the value label's Dock into the template's DockPanel value;
            // UpdateSelectedControl converts it back the same way.
            SetTemplateValue(pTemplate, "DockPanel", DockConverter.Convert(DockPanel.GetDock(oValue)));
            // The prefixes give names such as LabelFontSize and ValueForeground, the same prefixes
            // UpdateSelectedControl strips off.
            FillText(pTemplate, "Label", oLabel);
            FillText(pTemplate, "Value", oValue);
            return pTemplate;
        }

        private void FillText(PropertyGridBaseClass pTemplate, string pPrefix, DependencyObject pElement)
        {
            // GetValue returns the effective value, including values inherited from parents, not
            // only those set on the element.
            SetTemplateValue(pTemplate, pPrefix + "Foreground", ColorOf((Brush)pElement.GetValue(TextElement.ForegroundProperty)));
            SetTemplateValue(pTemplate, pPrefix + "FontSize", pElement.GetValue(TextElement.FontSizeProperty));
            SetTemplateValue(pTemplate, pPrefix + "FontFamily", pElement.GetValue(TextElement.FontFamilyProperty));
            SetTemplateValue(pTemplate, pPrefix + "FontStyle", pElement.GetValue(TextElement.FontStyleProperty));
            SetTemplateValue(pTemplate, pPrefix + "FontWeight", pElement.GetValue(TextElement.FontWeightProperty));
        }

        private static void SetTemplateValue(PropertyGridBaseClass pTemplate, string pName, object pValue)
        {
            // The property is found by name: a template without that property makes GetProperty
            // return null and the call throw, and a value of the wrong type also throws.
            pTemplate.GetType().GetProperty(pName).SetValue(pTemplate, pValue, null);
        }

        private static Color ColorOf(Brush pBrush)
        {
            var oBrush = pBrush as SolidColorBrush;
            // A null, gradient or image brush gives Transparent.
            return oBrush == null ? Colors.Transparent : oBrush.Color;
        }

        #endregion

        #region Edits

        /// <summary>
        /// Applies one value edited in the property grid (or by the resize adorner) to the
        /// selected control. The names are the template property names.
        /// </summary>
        public void UpdateSelectedControl(string pPropertyName, object pValue)
        {
            // Edits without a selected element, or with a null value, are ignored.
            if (SelectedElement == null || pValue == null)
            {
                return;
            }

            DependencyObject oTarget = SelectedElement;
            string sName = pPropertyName;
            // A panel with more than one child is a caption and value pair; "Label" and "Value"
            // are both five letters, so "LabelFontSize" sets FontSize on child 0 and
            // "ValueForeground" sets Foreground on child 1.
            if (SelectedElement is Panel && ((Panel)SelectedElement).Children.Count > 1)
            {
                if (sName.StartsWith("Label"))
                {
                    oTarget = ((Panel)SelectedElement).Children[0];
                    sName = sName.Substring(5);
                }
                else if (sName.StartsWith("Value"))
                {
                    oTarget = ((Panel)SelectedElement).Children[1];
                    sName = sName.Substring(5);
                }
            }
            else if (SelectedElement is ContentControl && ((ContentControl)SelectedElement).Content is TextBlock
                     && sName != "BorderBrush")
            {
                // For text-box controls the text properties go to the inner TextBlock, while
                // BorderBrush stays on the outer control.
                oTarget = (TextBlock)((ContentControl)SelectedElement).Content;
            }

            // Size, position and ZIndex always apply to SelectedElement itself, even for a pair;
            // names not listed below are ignored.
            switch (sName)
            {
                case "Width":
                    // The value must be a boxed double, otherwise the unboxing cast throws.
                    SelectedElement.Width = (double)pValue;
                    break;
                case "Height":
                    SelectedElement.Height = (double)pValue;
                    break;
                case "ZIndex":
                    Panel.SetZIndex(SelectedElement, (int)pValue);
                    break;
                case "CanvasLeft":
                    Canvas.SetLeft(SelectedElement, (double)pValue);
                    break;
                case "CanvasTop":
                    Canvas.SetTop(SelectedElement, (double)pValue);
                    break;
                case "BorderBrush":
                    // The thickness is set too, so the chosen colour shows even on a control whose
                    // border was 0.
                    if (SelectedElement is Control)
                    {
                        ((Control)SelectedElement).BorderBrush = new SolidColorBrush((Color)pValue);
                        ((Control)SelectedElement).BorderThickness = new Thickness(1);
                    }
                    break;
                case "Source":
                    // Only the name is recorded; the canvas image stays empty and the picture
                    // appears only in the preview.
                    _selectedControl.ResourceName = (string)pValue ?? "";
                    break;
                case "Stretch":
                    ((Image)((ContentControl)SelectedElement).Content).Stretch = (Stretch)pValue;
                    break;
                // Content is only valid for a Label, so it applies to the prefixed caption or
                // value of a pair.
                case "Content":
                    ((Label)oTarget).Content = pValue;
                    break;
                case "Message":
                    ((TextBlock)oTarget).Text = (string)pValue;
                    break;
                case "TextAlignment":
                    ((TextBlock)oTarget).TextAlignment = (TextAlignment)pValue;
                    break;
                case "TextWrapping":
                    ((TextBlock)oTarget).TextWrapping = (TextWrapping)pValue;
                    break;
                case "LineHeight":
                    TextBlock.SetLineHeight(oTarget, (double)pValue);
                    break;
                case "Background":
                    // The dependency property is chosen by the target's type: TextBlock's own
                    // Background for text blocks, Control's for labels and order content.
                    oTarget.SetValue(oTarget is TextBlock ? TextBlock.BackgroundProperty : Control.BackgroundProperty, new SolidColorBrush((Color)pValue));
                    break;
                case "Foreground":
                    // Control's Foreground and font properties share these TextElement properties,
                    // so the same calls work on labels, controls and TextBlocks.
                    oTarget.SetValue(TextElement.ForegroundProperty, new SolidColorBrush((Color)pValue));
                    break;
                case "FontSize":
                    oTarget.SetValue(TextElement.FontSizeProperty, (double)pValue);
                    break;
                case "FontFamily":
                    oTarget.SetValue(TextElement.FontFamilyProperty, (FontFamily)pValue);
                    break;
                case "FontStyle":
                    oTarget.SetValue(TextElement.FontStyleProperty, (FontStyle)pValue);
                    break;
                case "FontWeight":
                    oTarget.SetValue(TextElement.FontWeightProperty, (FontWeight)pValue);
                    break;
                case "DockPanel":
                    // DockPanel has no prefix and always docks child 1, the value label, inside
                    // the selected panel.
                    DockPanel.SetDock(((Panel)SelectedElement).Children[1], DockConverter.Convert((DockExt)pValue));
                    break;
            }
        }

        #endregion
    }
}
