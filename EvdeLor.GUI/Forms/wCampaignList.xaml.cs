/*
 * Code-behind for the campaign list window. It takes its CampaignListViewModel from the
 * DataContext on load, runs the view model's search command on every text change, and redraws the
 * grid either from its current items or from a new list of results.
 */
using EvdeLor.BAL.Model;
using EvdeLor.DAL;
using EvdeLor.GUI.View.Campaign;
using EvdeLor.GUI.ViewModel.Campaign;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wCampaignList.xaml
    /// </summary>
    public partial class wCampaignList : MetroWindow, ICampaignListView
    {
        /// <summary>
        /// Null until OnCampaignListLoaded runs, and OnTextChanged uses it without a check.
        /// </summary>
        CampaignListViewModel moCampaignListViewModel;
        public wCampaignList()
        {
            InitializeComponent();           
        }

        #region used Methods
        public void RefreshGrid()
        {
            dgvCampaignList.Items.Refresh();
        }

        /// <summary>
        /// Replaces the grid's source with the given results, then redraws the grid from them.
        /// </summary>
        public void RefreshGrid(List<CampaignModel> pSearchResults)
        {
            dgvCampaignList.ItemsSource = pSearchResults;
            dgvCampaignList.Items.Refresh();
        }
        #endregion


        /// <summary>
        /// Always returns true because this window has no fields to check.
        /// </summary>
        public bool ValidateData()
        {
            return true;
        }
        //action on text changes. This method invoke search command passing empty parameter.
        private void OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            moCampaignListViewModel.SearchCommand.Execute(null);
        }

        private void OnCampaignListLoaded(object sender, RoutedEventArgs e)
        {
            // The cast throws if the DataContext is not a CampaignListViewModel.
            moCampaignListViewModel = (CampaignListViewModel)DataContext;
        }
    }
}
