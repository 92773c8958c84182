using System;
using System.Waf.Applications;
using System.Windows;
using System.ComponentModel;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Host
{
    /// <summary>
    /// Host view interface
    /// </summary>
    public interface IHostView:IChildDialogView,IView
    {
        /// <summary>
        /// Gets or sets the name of the skin.
        /// </summary>
        /// <value>
        /// The name of the skin.
        /// </value>
        string SkinName { get; set;}

        /// <summary>
        /// Gets the child views.
        /// </summary>
        /// <value>
        /// The child views.
        /// </value>
        object[] ChildViews { get;}

        /// <summary>
        /// Gets or sets a value indicating whether [lock form].
        /// </summary>
        /// <value>
        /// <c>true</c> if [lock form]; otherwise, <c>false</c>.
        /// </value>
        bool LockForm { get; set;}

        /// <summary>
        /// Gets the menumanager.
        /// </summary>
        /// <value>
        /// The menumanager.
        /// </value>
        object Menumanager { get;}

        /// <summary>
        /// Gets the navigationbar.
        /// </summary>
        /// <value>
        /// The navigationbar.
        /// </value>
        object Navigationbar { get;}

        /// <summary>
        /// Gets the ribbon control.
        /// </summary>
        /// <value>
        /// The ribbon control.
        /// </value>
        object RibbonControl { get;}

        /// <summary>
        /// Gets or sets the selected ribbon page.
        /// </summary>
        /// <value>
        /// The selected ribbon page.
        /// </value>
        object SelectedRibbonPage { get; set;}

        /// <summary>
        /// Gets the statusbar.
        /// </summary>
        /// <value>
        /// The statusbar.
        /// </value>
        object Statusbar { get;}

        /// <summary>
        /// Closes the view.
        /// </summary>
        void CloseView();

        /// <summary>
        /// Occurs when [closing].
        /// </summary>
        event CancelEventHandler Closing;

        /// <summary>
        /// Occurs when [load completed].
        /// </summary>
        event EventHandler LoadCompleted;

        /// <summary>
        /// Shows this instance.
        /// </summary>
        void Show();

        /// <summary>
        /// Hides the ribbon page.
        /// </summary>
        void HideRibbonPage();

        /// <summary>
        /// Shows the ribbon page.
        /// </summary>
        void ShowRibbonPage();

        /// <summary>
        /// Sets the state of the current ribbon.
        /// </summary>
        void SetCurrentRibbonState();
    }
}
