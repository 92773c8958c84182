/*
 * Base for dialog view models: it keeps the view, exposes a close command and opens the view
 * modally.
 */
using System.Waf.Applications;
using System.Waf.Applications.Services;
using System.Waf.Presentation.Services;
using System.Windows;
using EvdeLor.Front.View.Base;

namespace EvdeLor.Front.ViewModel.Base
{
    public class ViewModel : ViewModel<IChildDialogView>
    {

        public enum Mode
        {
            Add,
            Edit
        }

        /// <summary>
        /// CloseView and OpenView cast this to Window; any other view makes those casts throw
        /// InvalidCastException.
        /// </summary>
        public IChildDialogView ChildView { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand SaveCommand { get; set; }

        public IMessageService MessageService { get; set; }

        /// <summary>
        /// A plain flag, separate from Window.DialogResult; the configuration window's closing
        /// handler reads it.
        /// </summary>
        public bool DialogResult { get; set; }

        public Mode ViewMode { get; set; }

        public ViewModel(IChildDialogView view) : base(view)
        {
            ChildView = view;
            CloseCommand = new DelegateCommand(CloseView);
        }
        
        public void CloseView()
        {
            ((Window)ChildView).Close();
        }
        
        public bool OpenView()
        {
            // Blocks until the window closes; a null result counts as false.
            return ((Window)ChildView).ShowDialog() ?? false;
        }
        public enum CurrentLayout
        {
            BannerAd,
            StandBy
        }
    }
}
