/*
 * Base for the dialog view models: it keeps the view both as ViewCore and as ChildView, gives each
 * derived model a close command, and shows the view as a modal window owned by a parent view. The
 * views passed in must be WPF Window instances, because CloseView and OpenView cast them to
 * Window.
 */
using System.Waf.Applications;
using EvdeLor.GUI.ViewModel.Campaign;
using EvdeLor.GUI.View.Campaign;
using System.Windows;
using System.Waf.Applications.Services;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.ViewModel.Base
{
    public class ViewModel : System.Waf.Applications.ViewModel<IChildDialogView>
    {
        public enum Mode
        {
            Add, Edit
        }

        public enum AdTypeMode
        {
            BannerAdType = 0,
            StandByAdType = 1,
        }

        public IChildDialogView ChildView { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand SaveCommand { get; set; }

        public IMessageService MessageService { get; set; }

        /// <summary>
        /// Nothing in this class sets it; derived models set it themselves, apart from OpenView's
        /// return value.
        /// </summary>
        public bool DialogResult { get; set; }

        public Mode ViewMode { get; set; }

        public IChildDialogView ParentView { get; set; }

        public ViewModel(IChildDialogView view)
            : base(view)
        {
            ChildView = view;
            CloseCommand = new DelegateCommand(CloseView);
        }

        public void CloseView()
        {
            ((Window)ChildView).Close();
        }

        /// <summary>
        /// True only when ShowDialog returns true; a false or null result gives false.
        /// </summary>
        public bool OpenView(IChildDialogView pParentView)
        {
            ParentView = pParentView;
            Window wndWindow = (Window)ChildView;
            wndWindow.Owner = (Window)ParentView;
            bool? result = wndWindow.ShowDialog();
            return result.HasValue && result.Value;
        }
    }
}
