using System.Collections.Generic;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Resource
{
    /// <summary>
    /// Resource list screen, shown as a child dialog.
    /// </summary>
    public interface IResourceListView : IChildDialogView 
    {
        /// <summary>
        /// Refreshes all the values of Grid.
        /// </summary>
        void RefreshGrid();

        /// <summary>
        /// Refreshes the Values of Grid with the 
        /// values provided in List of ResourceModel
        /// </summary>
        /// <param name="pSearchResults">list of ResourceModel </param>
        void RefreshGrid(List<ResourceModel> pSearchResults);
    }
}
