using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

using MahApps.Metro.Controls;

using EvdeLor.BAL.Managers;
using EvdeLor.CommonUI;
using EvdeLor.GUI.View.Layout;
using EvdeLor.GUI.ViewModel.Layout;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wPreview.xaml: shows a layout's XAML at the theme's resolution.
    /// </summary>
    public partial class wPreview : MetroWindow, IPreviewView
    {
        private PreviewViewModel moPreviewViewModel;

        public wPreview()
        {
            InitializeComponent();
        }

        #region IPreviewView Members

        /// <summary>
        /// Sizes the window from the view model's resolution; a part that is not a number
        /// leaves that side as it is.
        /// </summary>
        public void SetResolution()
        {
            double dWidth, dHeight;
            if (double.TryParse(moPreviewViewModel.ResolutionWidth, out dWidth))
            {
                Width = dWidth;
            }
            if (double.TryParse(moPreviewViewModel.ResolutionHeight, out dHeight))
            {
                Height = dHeight;
            }
        }

        public bool ValidateData()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// The designer's canvas carries no images, so each image control gets its resource's
        /// image here, in the preview only.
        /// </summary>
        private void OnPreviewLoaded(object sender, RoutedEventArgs e)
        {
            moPreviewViewModel = (PreviewViewModel)DataContext;
            SetResolution();
            var oCanvas = (Canvas)XamlReader.Parse(moPreviewViewModel.LayoutXaml);
            foreach (var oControl in moPreviewViewModel.ControlTemplates.Where(v => v.ControlType == "ImageTemplate" && !string.IsNullOrEmpty(v.ResourceName)))
            {
                var oSource = new BitmapImage();
                oSource.BeginInit();
                oSource.StreamSource = new MemoryStream(new ResourceManager().SelectResourceFromResourceName(oControl.ResourceName));
                oSource.EndInit();
                ((Image)((ucImage)oCanvas.FindName(oControl.ControlId)).Content).Source = oSource;
            }
            ccLayoutPreview.Content = oCanvas;
        }
    }
}
