/*
 * Backs the user list window in the same way as the theme list. Through IUserListView the view
 * model can swap or redraw the grid's UserModel rows, and each keystroke in the search box runs
 * SearchCommand.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Waf.Applications;
using System.Waf.Foundation;
using System.Waf.Applications.Services;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.ViewModel.User;
using EvdeLor.BAL.Model;
using MahApps.Metro.Controls;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wUserList.xaml
    /// </summary>
    public partial class wUserList : MetroWindow, IUserListView
    {
        private UserListViewModel moUserListViewModel;

        public wUserList()
        {
            InitializeComponent();
        }

        #region IUserListView Members

        public void RefreshGrid()
        {
            dgvUserList.Items.Refresh();
        }

        public void RefreshGrid(List<UserModel> pSearchResults)
        {
            dgvUserList.ItemsSource = pSearchResults;
            dgvUserList.Items.Refresh();
        }

        public bool ValidateData()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Executes with a null parameter on every text change. It needs OnUserListLoaded to have
        /// stored the view model first, or the field is still null.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            moUserListViewModel.SearchCommand.Execute(null);
        }

        private void OnUserListLoaded(object sender, RoutedEventArgs e)
        {
            moUserListViewModel = (UserListViewModel)DataContext;
        }
    }
}
