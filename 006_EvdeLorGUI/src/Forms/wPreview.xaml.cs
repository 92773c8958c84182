using System.Windows;
using System.Windows.Markup;

using MahApps.Metro.Controls;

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

        private void OnPreviewLoaded(object sender, RoutedEventArgs e)
        {
            moPreviewViewModel = (PreviewViewModel)DataContext;
            SetResolution();
            ccLayoutPreview.Content = XamlReader.Parse(moPreviewViewModel.LayoutXaml);
        }
    }
}
