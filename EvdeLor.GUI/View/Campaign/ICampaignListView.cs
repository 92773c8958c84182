using System.Collections.Generic;
using System.Waf.Applications;
using System.Windows;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Campaign
{
    /// <summary>
    /// Campaign list view
    /// </summary>
    public interface ICampaignListView : IChildDialogView, IView
    {
        /// <summary>
        /// Refresh grid
        /// </summary>
        void RefreshGrid();

        /// <summary>
        /// Refreshes grid.
        /// </summary>
        /// <param name="pSearchResults">Search results</param>
        void RefreshGrid(List<CampaignModel> pSearchResults);
    }
}
