/*
 * Test window that takes its DisplayScreenViewModel from the DataContext when it loads and asks it
 * to connect when the button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using EvdeLor.Front.ViewModel.Screen;

namespace EvdeLor.Front
{
    /// <summary>
    /// Interaction logic for TestScreen.xaml
    /// </summary>
    public partial class TestScreen : MetroWindow
    {
        DisplayScreenViewModel oDisplayScreenViewModel;

        public TestScreen()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Button_Click depends on this having run; a DataContext of another type makes the
            // cast throw.
            oDisplayScreenViewModel = (DisplayScreenViewModel)this.DataContext;            
        }        

        public bool ValidateData()
        {            
            // Reports the data as valid whatever the window contains.
            return true;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            oDisplayScreenViewModel.Connect();
        }
    }
}
