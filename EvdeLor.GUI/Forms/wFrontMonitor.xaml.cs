/*
 * Shows a selectable device status grid for the monitor view. A header checkbox ticks or clears
 * every device, row checkboxes set the header to checked, cleared or mixed, and search text runs
 * the view model's search. Status refreshes may come from a worker thread, so RefreshGrid marshals
 * RefreshMe onto the grid's dispatcher. Both refresh paths take a snapshot of ticked devices and
 * re-tick them by Id after the grid reloads.
 */
#region References

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.ViewModel.Monitor;
using EvdeLor.GUI.View.Monitor;
using EvdeLor.GUI.ViewModel.Base;

#endregion

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wFrontMonitor.xaml
    /// </summary>
    public partial class wFrontMonitor : MahApps.Metro.Controls.MetroWindow, IMonitorView
    {
        #region Delegates

        private delegate void UpdateDeviceStatus();

        #endregion

        #region Fields

        private MonitorViewModel moMonitorViewModel;
        /// <summary>
        /// Bound to RefreshMe in the constructor so RefreshGrid can hand it to Dispatcher.Invoke.
        /// </summary>
        private UpdateDeviceStatus oDelObj;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="wFrontMonitor" /> class.
        /// </summary>
        public wFrontMonitor()
        {
            InitializeComponent();
            oDelObj = RefreshMe;
        }

        #endregion

        #region Methods

        public bool ValidateData()
        {
            return true;
        }

        #region Event Handling

        private void HeaderCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            // The first CheckBox in the grid's visual tree is taken to be the header one. Its
            // state after the click decides whether all devices are ticked or cleared, and the
            // grid is refreshed so the row checkboxes show the change.
            if (FindFirstElementInVisualTree<CheckBox>(dgvDeviceList).IsChecked.GetValueOrDefault())
            {
                moMonitorViewModel.DeviceList.ToList().ForEach(v => v.IsSelected = true);
            }
            else
            {
                moMonitorViewModel.DeviceList.ToList().ForEach(v => v.IsSelected = false);
            }
            dgvDeviceList.Items.Refresh();
        }

        private void OtherCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            var lcHeaderCheckBox = FindFirstElementInVisualTree<CheckBox>(dgvDeviceList);
            // Sets the header to true, false or null (indeterminate). With an empty list both All
            // calls return true, so the first branch wins and the header shows checked.
            if (moMonitorViewModel.DeviceList.All(x => x.IsSelected))
            {
                lcHeaderCheckBox.IsChecked = true;
            }
            else if (moMonitorViewModel.DeviceList.All(x => !x.IsSelected))
            {
                lcHeaderCheckBox.IsChecked = false;
            }
            else
            {
                lcHeaderCheckBox.IsChecked = null;
            }
        }

        /// <summary>
        /// Depth-first search that tests each child before descending into it, so it returns the
        /// first match in pre-order, or null when none is found.
        /// </summary>
        private T FindFirstElementInVisualTree<T>(DependencyObject parentElement) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parentElement);
            if (count == 0) return null;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parentElement, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                var result = FindFirstElementInVisualTree<T>(child);
                if (result != null) return result;
            }
            return null;
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            moMonitorViewModel = (MonitorViewModel)DataContext;
        }

        #endregion

        #region Public Methods

        public void RefreshGrid()
        {
            // Invoke blocks until RefreshMe has run on the grid's UI thread, so the caller may be
            // on any thread.
            dgvDeviceList.Dispatcher.Invoke(oDelObj, null);
        }

        public void RefreshGrid(List<MonitorDevice> pSearchResults)
        {
            //Find selected devices from old list
            var lcSelected = moMonitorViewModel.DeviceList.Where(v => v.IsSelected).ToList();

            dgvDeviceList.ItemsSource = pSearchResults;
            dgvDeviceList.Items.Refresh();

            //Show selected devices
            foreach (MonitorDevice lcDevice in moMonitorViewModel.DeviceList)
            {
                // Selection is matched by Id, not by reference, against the devices now in the
                // view model's list.
                if (lcSelected.Find(v => v.Id == lcDevice.Id) != null)
                {
                    lcDevice.IsSelected = true;
                }
            }
        }
        #endregion

        #region Private Methods

        private void RefreshMe()
        {
            // The first status pass, sent from Init's worker, may run before the window has loaded,
            // so the view model is taken here, not only in the Loaded handler.
            moMonitorViewModel = (MonitorViewModel)DataContext;
            var lcSelected = moMonitorViewModel.DeviceList.Where(v => v.IsSelected).ToList();
            // Any cell edit in progress is cancelled and the grid is made read-only, so
            // Items.Refresh is not attempted during an edit, which WPF rejects. Editing is
            // restored after re-ticking.
            dgvDeviceList.CancelEdit();
            dgvDeviceList.IsReadOnly = true;
            dgvDeviceList.Items.Refresh();
            foreach (MonitorDevice lcDevice in moMonitorViewModel.DeviceList)
            {
                //Re-tick last selected.
                if (lcSelected.Find(v => v.Id == lcDevice.Id) != null)
                {
                    lcDevice.IsSelected = true;
                }
            }
            dgvDeviceList.IsReadOnly = false;

        }
        #endregion

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            moMonitorViewModel.SearchCommand.Execute(null);
        }

        #endregion
    }
}
