using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;

using EvdeLor.GUI.View.Host;
using EvdeLor.GUI.ViewModel.Host;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : MetroWindow, IHomeView
    {
        /// <summary>
        /// Set in win_Loaded, so DataContext must already be a HomeViewModel by then; win_Closing
        /// reads it.
        /// </summary>
        private HomeViewModel moHomeViewModel;

        public Main()
        {
            InitializeComponent();
        }

        public bool ValidateData()
        {
            return true;
        }

        private void win_Closing(object sender, CancelEventArgs e)
        {
            //Conditional check is done so as to shut down the app when the cross/Alt+F4 button is pressed on the Home page
            if (!moHomeViewModel.DialogResult)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }

        private void win_Loaded(object sender, RoutedEventArgs e)
        {
            moHomeViewModel = (HomeViewModel)this.DataContext;
        }
    }
}
