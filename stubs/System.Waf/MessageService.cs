// Stand-in for the WPF Application Framework (System.Waf): message boxes owned by a window.
using System.Waf.Applications.Services;
using System.Windows;

namespace System.Waf.Presentation.Services
{
    public class MessageService : IMessageService
    {
        public void ShowMessage(object owner, string message)
        {
            Show(owner, message, MessageBoxButton.OK, MessageBoxImage.None);
        }

        public void ShowWarning(object owner, string message)
        {
            Show(owner, message, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void ShowError(object owner, string message)
        {
            Show(owner, message, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public bool ShowYesNoQuestion(object owner, string message)
        {
            return Show(owner, message, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        private static MessageBoxResult Show(object owner, string message, MessageBoxButton button, MessageBoxImage image)
        {
            string caption = Application.Current?.MainWindow?.Title ?? string.Empty;
            Window window = owner as Window;
            return window != null
                ? MessageBox.Show(window, message, caption, button, image)
                : MessageBox.Show(message, caption, button, image);
        }
    }
}
