/*
 * Shows the device list grid and wires its search box to the view model. Each text change runs
 * SearchCommand, and results come back to the grid through the two RefreshGrid overloads.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EvdeLor.BAL.Model;
using EvdeLor.DAL;
using EvdeLor.GUI.ViewModel.Device;
using EvdeLor.GUI.ViewModel.Base;
using EvdeLor.GUI.View.Device;


namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wDeviceList.xaml
    /// </summary>
    public partial class wDeviceList : MahApps.Metro.Controls.MetroWindow, IDeviceListView
    {
        #region Properties    
        public DeviceListViewModel DeviceListViewModel { get; set; }
        #endregion

        public wDeviceList()
        {
            InitializeComponent();
        }

        #region Public Methods        
        /// <summary>
        /// Refreshes the device grid.
        /// </summary>
        public void RefreshGrid()
        {
            dgvDeviceList.Items.Refresh();
        }

        /// <summary>
        /// Replaces the grid's source with the given search results, then refreshes so the new rows
        /// are drawn.
        /// </summary>
        public void RefreshGrid(List<DeviceModel> pSearchResults)
        {
            this.dgvDeviceList.ItemsSource = pSearchResults;
            this.dgvDeviceList.Items.Refresh();
        }

        public bool ValidateData()
        {
            // The list window has no input fields to check, so it always passes.
            return true;
        }
        #endregion

        #region Events
        
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            this.DeviceListViewModel.SearchCommand.Execute(null);
        }

        private void OnDeviceListLoaded(object sender, RoutedEventArgs e)
        {
            this.DeviceListViewModel = (DeviceListViewModel)this.DataContext;
        }

       
        #endregion

    }
}
