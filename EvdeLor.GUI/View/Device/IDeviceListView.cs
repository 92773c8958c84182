using System.Collections.Generic;
using System.Waf.Applications;
using System.Windows;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Device
{
    /// <summary>
    /// Device list view
    /// </summary>
    public interface IDeviceListView : IChildDialogView, IView
    {
        /// <summary>
        /// Refresh grid
        /// </summary>
        void RefreshGrid();
        /// <summary>
        /// Refreshes the grid.
        /// </summary>
        /// <param name="pSearchResults">The p search results.</param>
        void RefreshGrid(List<DeviceModel> pSearchResults);
    }
}
