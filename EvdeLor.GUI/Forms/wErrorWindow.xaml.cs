/*
 * Error dialog whose button handler sets DialogResult to true, which closes the window and returns
 * true to a ShowDialog caller.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wErrorWindow.xaml
    /// </summary>
    public partial class wErrorWindow : MetroWindow
    {
        public wErrorWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
