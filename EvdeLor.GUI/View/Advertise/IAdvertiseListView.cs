using System.Collections.Generic;
using System.Waf.Applications;
using System.Windows;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Advertise
{
    /// <summary>
    /// Advertise list view interface
    /// </summary>
    public interface IAdvertiseListView : IChildDialogView, IView
    {
        /// <summary>
        /// Refresh grid
        /// </summary>
        void RefreshGrid();

        /// <summary>
        /// Refreshes grid.
        /// </summary>
        /// <param name="pSearchResults">Search results</param>      
        void RefreshGrid(List<AdvertiseModel> pSearchResults);
    }
}
