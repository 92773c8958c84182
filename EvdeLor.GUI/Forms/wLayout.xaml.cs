using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

using MahApps.Metro.Controls;

using Xceed.Wpf.Toolkit.PropertyGrid;

using adorners;

using EvdeLor.GUI.View.Layout;
using EvdeLor.GUI.ViewModel.Layout;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wLayout.xaml: the layout designer. LayoutViewModel holds the canvas
    /// and the control list; this window shows them, the property grid of the selected control
    /// and a resizing adorner on it.
    /// </summary>
    public partial class wLayout : MetroWindow, ILayoutView
    {
        private LayoutViewModel moLayoutViewModel;
        private ResizingAdorner moResizingAdorner;

        public wLayout()
        {
            InitializeComponent();
        }

        #region ILayoutView Members

        public void ClearScreenPreview()
        {
            gScreenPreview.Children.Clear();
        }

        /// <summary>
        /// The control list is a List, so added controls show only after a refresh.
        /// </summary>
        public void RefreshExistingControlsList()
        {
            lbExistingControls.Items.Refresh();
        }

        public void OnExistingImageControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void OnExistingTextBoxControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void OnExistingAdvertisementControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void OnExistingTotalDiscountControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void OnExistingTotalControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void OnExistingSurChargeControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void OnExistingSubTotalControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void OnExistingPrePaymentControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void OnExistingOrderContentControlSelectionChanged()
        {
            ShowSelectedControl();
        }

        public void ClearPropertyGrid()
        {
            pgControlProperties.SelectedObject = null;
            pgControlProperties.IsEnabled = false;
        }

        public void AddChildrenToScreenPreview(Canvas pCanvas)
        {
            gScreenPreview.Children.Add(pCanvas);
        }

        /// <summary>
        /// Saves the edited canvas as XAML text; the adorner lives in the adorner layer, not
        /// in the canvas, so it is not saved.
        /// </summary>
        public string GetLayoutXml()
        {
            return XamlWriter.Save(gScreenPreview.Children[0]);
        }

        public void RemoveAdorner()
        {
            if (moResizingAdorner != null)
            {
                AdornerLayer oLayer = AdornerLayer.GetAdornerLayer(moResizingAdorner.AdornedElement);
                if (oLayer != null)
                {
                    oLayer.Remove(moResizingAdorner);
                }
                moResizingAdorner = null;
            }
        }

        public bool ValidateData()
        {
            return true;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Shows the selected control's template in the grid and puts the resizing adorner on
        /// the control (once the window is shown and has an adorner layer).
        /// </summary>
        private void ShowSelectedControl()
        {
            pgControlProperties.IsEnabled = true;
            pgControlProperties.SelectedObject = moLayoutViewModel.SelectedTemplate;

            RemoveAdorner();
            AdornerLayer oLayer = AdornerLayer.GetAdornerLayer(moLayoutViewModel.SelectedElement);
            if (oLayer != null)
            {
                moResizingAdorner = new ResizingAdorner(moLayoutViewModel.SelectedElement);
                moResizingAdorner.SizeUpdated += OnAdornerSizeUpdated;
                oLayer.Add(moResizingAdorner);
            }
        }

        #endregion

        #region Event Handlers

        private void OnLayoutLoaded(object sender, RoutedEventArgs e)
        {
            moLayoutViewModel = (LayoutViewModel)DataContext;
            moLayoutViewModel.SetResolution();
        }

        /// <summary>
        /// [EventHandler] A value edited in the grid is applied to the selected control.
        /// </summary>
        private void OnControlPropertiesPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            moLayoutViewModel.UpdateSelectedControl(((PropertyItem)e.OriginalSource).PropertyDescriptor.Name, e.NewValue);
        }

        /// <summary>
        /// [EventHandler] The adorner has resized (and maybe moved) the control: the template
        /// takes the new size and position and the grid shows them.
        /// </summary>
        private void OnAdornerSizeUpdated(object sender, SizeEventArgs e)
        {
            FrameworkElement oElement = (FrameworkElement)sender;
            var oTemplate = moLayoutViewModel.SelectedTemplate;
            oTemplate.Width = oElement.Width;
            oTemplate.Height = oElement.Height;
            oTemplate.CanvasLeft = Canvas.GetLeft(oElement);
            oTemplate.CanvasTop = Canvas.GetTop(oElement);
            pgControlProperties.SelectedObject = null;
            pgControlProperties.SelectedObject = oTemplate;
        }

        #endregion
    }
}
