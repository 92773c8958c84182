// Stand-in for the WPF Application Framework (System.Waf): the view/view-model base and the
// command the project's dialogs use.
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace System.Waf.Applications
{
    public interface IView
    {
        object DataContext { get; set; }
    }

    public abstract class ViewModel<TView> : INotifyPropertyChanged where TView : IView
    {
        private readonly TView view;

        /// <summary>
        /// Unlike WAF, this neither rejects a null view nor sets its DataContext to this view
        /// model.
        /// </summary>
        protected ViewModel(TView view)
        {
            this.view = view;
        }

        protected TView ViewCore { get { return view; } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }

    public class DelegateCommand : ICommand
    {
        private readonly Action execute;

        public DelegateCommand(Action execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// Unlike WAF, handlers are dropped and no canExecute delegate exists; CanExecute gives
        /// true.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }
}

namespace System.Waf.Applications.Services
{
    public interface IMessageService
    {
        void ShowMessage(object owner, string message);
        void ShowWarning(object owner, string message);
        void ShowError(object owner, string message);
        bool ShowYesNoQuestion(object owner, string message);
    }
}

namespace System.Waf.Foundation
{
    // Only named in `using` lines of the callers; this keeps the namespace present.
    internal static class NamespaceMarker
    {
    }
}
