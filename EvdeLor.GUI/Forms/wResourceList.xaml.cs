using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EvdeLor.GUI.View.Resource;
using EvdeLor.GUI.ViewModel.Resource;
using EvdeLor.BAL.Model;
using MahApps.Metro.Controls;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wResourceList.xaml
    /// </summary>
    public partial class wResourceList : MetroWindow, IResourceListView
    {
        private ResourceListViewModel moResourceListViewModel;

        public wResourceList()
        {
            InitializeComponent();
        }

        #region IResourceListView Members

        /// <summary>
        /// Redraws the rows after in-place edits to the current list.
        /// </summary>
        public void RefreshGrid()
        {
            dgvResourceList.Items.Refresh();
        }

        /// <summary>
        /// Swaps in the given list (search results or the whole list) as the new source.
        /// </summary>
        public void RefreshGrid(List<ResourceModel> pSearchResults)
        {
            dgvResourceList.ItemsSource = pSearchResults;
            dgvResourceList.Items.Refresh();
        }

        /// <summary>
        /// A list view has nothing to validate, so this is always true.
        /// </summary>
        public bool ValidateData()
        {
            return true;
        }

        #endregion

        private void OnResourceListLoaded(object sender, RoutedEventArgs e)
        {
            moResourceListViewModel = (ResourceListViewModel)DataContext;
        }

        /// <summary>
        /// Searches on every keystroke. The view model is set in Loaded, so this relies on Loaded
        /// having run.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            moResourceListViewModel.SearchCommand.Execute(null);
        }
    }
}
