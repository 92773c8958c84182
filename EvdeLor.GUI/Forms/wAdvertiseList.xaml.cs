using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using MahApps.Metro.Controls;

using EvdeLor.GUI.ViewModel.Advertise;
using EvdeLor.GUI.View.Advertise;
using EvdeLor.BAL.Model;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wAdvertiseList.xaml
    /// </summary>
    public partial class wAdvertiseList : MetroWindow, IAdvertiseListView
    {
        AdvertiseListViewModel moAdvertiseListViewModel;

        public wAdvertiseList()
        {
            InitializeComponent();
        }

        #region Public Methods
        /// <summary>
        /// This method loads the refreshes the grid
        /// </summary>
        public void RefreshGrid()
        {
            // Re-reads the current ItemsSource without replacing it, so changes made in place are
            // shown.
            dgvAdvertiseList.Items.Refresh();
        }

        /// <summary>
        /// This method refreshes the grid using item source
        /// </summary>
        /// <param name="pSearchResults"></param>
        public void RefreshGrid(List<AdvertiseModel> pSearchResults)
        {
            // Replaces the source with the search results, shown in the order given.
            dgvAdvertiseList.ItemsSource = pSearchResults;
            dgvAdvertiseList.Items.Refresh();
        }

        /// <summary>
        /// This method performs the validation of data to be inserted in the database
        /// </summary>
        /// <returns></returns>
        public bool ValidateData()
        {
            return true;
        }
        #endregion

        #region Event Handler Methods
        /// <summary>
        /// [EventHandler]This method executes the command on text changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke runs a full search. The parameter is null, so the command must read
            // the search text from elsewhere.
            moAdvertiseListViewModel.SearchCommand.Execute(null);
        }


        /// <summary>
        /// [EventHandler] Method is called when the form loads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAdvertiseListLoaded(object sender, RoutedEventArgs e)
        {
            // OnTextChanged uses this view model, so DataContext must be an AdvertiseListViewModel
            // when the form loads.
            moAdvertiseListViewModel = ((AdvertiseListViewModel)this.DataContext);
        }
        #endregion
    }
}
