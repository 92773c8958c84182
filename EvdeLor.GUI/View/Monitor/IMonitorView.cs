using System.Collections.Generic;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Monitor
{
    /// <summary>
    /// Monitor list screen with one grid and two ways to fill it.
    /// </summary>
    public interface IMonitorView : IChildDialogView
    {
        /// <summary>
        /// Refreshes all the values of Grid.
        /// </summary>
        void RefreshGrid();

        /// <summary>
        /// Refreshes the Values of Grid with the 
        /// values provided in List of MonitorDevice
        /// </summary>
        /// <param name="pSearchResults">list of MonitorDevice </param>
        void RefreshGrid(List<MonitorDevice> pSearchResults);
    }
}
