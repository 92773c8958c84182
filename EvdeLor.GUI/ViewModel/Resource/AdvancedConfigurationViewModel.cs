using System.Waf.Applications;
using System.Waf.Presentation;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.View.Base;
using EvdeLor.GUI.View.Resource;
using EvdeLor.GUI.ViewModel.Base;

namespace EvdeLor.GUI.ViewModel.Resource
{
    public class AdvancedConfigurationViewModel : Base.ViewModel
    {
        private string _resourceTextbox;


        public string ResourceTextBox
        {
            get { return _resourceTextbox; }
            set
            {
                _resourceTextbox = value;
                RaisePropertyChanged("ResourceTextBox");
            }
        }

        private string _TextBlockXaml;

        public string TextBlockXaml
        {
            get { return _TextBlockXaml; }
            set
            {
                _TextBlockXaml = value;
                RaisePropertyChanged("TextBlockXaml");
            }
        }

        private string _updatedTextBlockXaml;

        public string UpdatedTextBlockXaml
        {
            get { return _updatedTextBlockXaml; }
            set
            {
                _updatedTextBlockXaml = value;
                RaisePropertyChanged("UpdatedTextBlockXaml");
            }
        }

        private DelegateCommand _saveResourceTextBlockCommand;

        public DelegateCommand SaveResourceTextBlockCommand
        {
            get { return _saveResourceTextBlockCommand; }
            set
            {
                _saveResourceTextBlockCommand = value;
                RaisePropertyChanged("SaveResourceTextBlockCommand");
            }
        }

        public AdvancedConfigurationViewModel(IChildDialogView view)
            : base(view)
        {
            this.MessageService = new System.Waf.Presentation.Services.MessageService();

        }

        public void Init()
        {
            SaveResourceTextBlockCommand = new DelegateCommand(this.SaveResourceTextBlock);
        }

        /// <summary>
        /// Reads the markup currently in the view and keeps it in UpdatedTextBlockXaml before
        /// closing. That way the caller can still read the edited text after the dialog has
        /// returned.
        /// </summary>
        public void SaveResourceTextBlock()
        {
            UpdatedTextBlockXaml = ((IAdvancedConfigurationView)ViewCore).GetLayoutXml();
            // The close command runs first and DialogResult is set to true afterwards, so the
            // dialog reports acceptance.
            CloseCommand.Execute(null);
            DialogResult = true;
        }

        /// <summary>
        /// Follows the same steps as SaveResourceTextBlock: it takes the view's markup, stores it
        /// in UpdatedTextBlockXaml, closes the dialog and reports true.
        /// </summary>
        public void EditResourceTextBlock()
        {
            UpdatedTextBlockXaml = ((IAdvancedConfigurationView)ViewCore).GetLayoutXml();

            CloseCommand.Execute(null);
            DialogResult = true;
        }

    }

}
