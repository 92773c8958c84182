using System.Collections.Generic;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.User
{
    /// <summary>
    /// User list screen, shown as a child dialog.
    /// </summary>
    public interface IUserListView : IChildDialogView 
    {
        /// <summary>
        /// Refreshes all the values of Grid.
        /// </summary>
        void RefreshGrid();

        /// <summary>
        /// Refreshes the Values of Grid with the 
        /// values provided in List of UserModel
        /// </summary>
        /// <param name="pSearchResults">list of UserModel </param>
        void RefreshGrid(List<UserModel> pSearchResults);
    }
}
