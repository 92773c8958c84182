/*
 * Backs the theme list window, a grid of ThemeModel rows. Through IThemeListView the view model
 * can replace the rows or redraw them. Every keystroke in the search box runs the view model's
 * SearchCommand, which depends on the Loaded handler having taken the view model from DataContext.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Waf.Applications;
using System.Waf.Foundation;
using System.Waf.Applications.Services;
using EvdeLor.GUI.View.Theme;
using EvdeLor.GUI.ViewModel.Theme;
using EvdeLor.BAL.Model;
using MahApps.Metro.Controls;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wThemeList.xaml
    /// </summary>
    public partial class wThemeList : MetroWindow, IThemeListView
    {
        private ThemeListViewModel moThemeListViewModel;

        public wThemeList()
        {
            InitializeComponent();
        }

        #region IThemeListView Members

        public void RefreshGrid()
        {
            dgvThemeList.Items.Refresh();
        }

        /// <summary>
        /// Swaps in a new result list as the grid's source. The parameterless overload only redraws
        /// the current rows, for when their contents changed in place.
        /// </summary>
        public void RefreshGrid(List<ThemeModel> pSearchResults)
        {
            dgvThemeList.ItemsSource = pSearchResults;
            dgvThemeList.Items.Refresh();
        }

        public bool ValidateData()
        {
            return true;
        }

        #endregion

        private void OnThemeListLoaded(object sender, RoutedEventArgs e)
        {
            moThemeListViewModel = (ThemeListViewModel)DataContext;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            moThemeListViewModel.SearchCommand.Execute(null);
        }
    }
}
