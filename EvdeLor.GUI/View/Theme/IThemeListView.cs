using System.Collections.Generic;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Theme
{
    /// <summary>
    /// Theme list screen, shown as a child dialog.
    /// </summary>
    public interface IThemeListView : IChildDialogView 
    {
        /// <summary>
        /// Refreshes all the values of Grid.
        /// </summary>
        void RefreshGrid();

        /// <summary>
        /// Refreshes the Values of Grid with the 
        /// values provided in List of ThemeModel
        /// </summary>
        /// <param name="pSearchResults">list of ThemeModel </param>
        void RefreshGrid(List<ThemeModel> pSearchResults);
    }
}
