/*
 * Backs the add-resource dialog. The user picks a type label, and OnPropertyChanged shows the
 * matching input: a file browser, a web link box, or the layout editor button. SaveResource turns
 * that input into a byte payload and an extension, converts the label to its enum name, inserts
 * the record, closes the dialog, and sets DialogResult for the caller. Init must run before the
 * dialog opens so the type list, the default selection and the commands exist. Image and video
 * files are checked against extension lists and a 300 MB size limit.
 */
using CommonUtility.Logging;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.Forms;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.View.Resource;
using EvdeLor.GUI.ViewModel.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Waf.Applications;
using Microsoft.Win32;
using System.Net;
using EvdeLor.GUI.View.Base;
using EvdeLor.GUI.Utils;


namespace EvdeLor.GUI.ViewModel.Resource
{
    // View model for adding or updating resource
    public class ResourceViewModel : Base.ViewModel
    {
        /// <summary>
        /// Compared whole and case-insensitively in BrowseResource. The open-file filter strings
        /// list the same extensions.
        /// </summary>
        private string[] ImageFilter = { ".jpg", ".png", ".jpeg", ".gif" };
        private string[] VideoFilter = { ".flv", ".mp4", ".avi" };
        /// <summary>
        /// Stored as the extension of web link and text block resources, whose payload is UTF-16
        /// text.
        /// </summary>
        private string TextBoxExtension = ".txt";

        private DelegateCommand _saveNewResourceCommand;

        private ResourceModel _resourceModel;

        private List<string> _resourceTypesList;

        private string _selectedResourceType;

        private DelegateCommand _browseResourceCommand;

        /// <summary>
        /// Filled by CheckForDuplicateResourceName with every stored resource.
        /// </summary>
        private List<ResourceModel> _oResourceList;
        private string _formTitle;
        private string _resourceTextbox;
        private DelegateCommand _advanceConfigurationCommand;
        /// <summary>
        /// XAML accepted in the layout editor. SaveResource encodes it as the text block payload.
        /// </summary>
        private string _updatedTextBlockXaml;
        private string _resourceWebBrowser;

        public string UpdatedTextBlockXaml
        {
            get { return _updatedTextBlockXaml; }
            set
            {
                _updatedTextBlockXaml = value;
                RaisePropertyChanged("UpdatedTextBlockXaml");
            }
        }

        public DelegateCommand SaveNewResourceCommand
        {
            get
            {
                return _saveNewResourceCommand;
            }
            set
            {
                _saveNewResourceCommand = value;
                RaisePropertyChanged("SaveNewResourceCommand");
            }
        }

        public ResourceModel ResourceModel
        {
            get
            {
                return _resourceModel;
            }
            set
            {
                _resourceModel = value;
                RaisePropertyChanged("ResourceModel");
            }
        }


        public string FormTitle
        {
            get { return _formTitle; }
            set
            {
                _formTitle = value;
                RaisePropertyChanged("FormTitle");
            }
        }
        public List<string> ResourceTypesList
        {
            get { return _resourceTypesList; }
            set
            {
                _resourceTypesList = value;
                RaisePropertyChanged("ResourceTypesList");
            }
        }

        /// <summary>
        /// Holds a localized label. Each change raises the notification that OnPropertyChanged uses
        /// to switch the visible inputs.
        /// </summary>
        public string SelectedResourceType
        {
            get { return _selectedResourceType; }
            set
            {
                _selectedResourceType = value;
                RaisePropertyChanged("SelectedResourceType");
            }
        }

        public DelegateCommand BrowseResourceCommand
        {
            get { return _browseResourceCommand; }
            set
            {
                _browseResourceCommand = value;
                RaisePropertyChanged("BrowseResourceCommand");
            }
        }

        public List<ResourceModel> ResourceList
        {
            get { return _oResourceList; }
            set
            {
                _oResourceList = value;
                RaisePropertyChanged("ResourceList");
            }
        }

        public string ResourceTextBox
        {
            get { return _resourceTextbox; }
            set
            {
                _resourceTextbox = value;
                RaisePropertyChanged("ResourceTextBox");
            }
        }
        public string ResourceWebBrowser
        {
            get { return _resourceWebBrowser; }
            set
            {
                _resourceWebBrowser = value;
                RaisePropertyChanged("ResourceWebBrowser");
            }
        }

        public Mode ViewMode { get; set; }

        public DelegateCommand AdvanceConfigurationCommand
        {
            get { return _advanceConfigurationCommand; }
            set
            {
                _advanceConfigurationCommand = value;
                RaisePropertyChanged("AdvanceConfigurationCommand");
            }
        }

        // On ViewModel contructor
        public ResourceViewModel(IChildDialogView view)
            : base(view)
        {
            MessageService = new System.Waf.Presentation.Services.MessageService();
        }

        // This method is called from GUI when ViewModel is loaded
        public void Init()
        {
            // Selecting the first label raises the change that sets control visibility, so the
            // view matches the default type from the start.
            FillResourceTypesList();

            SaveNewResourceCommand = new DelegateCommand(SaveResource);
            BrowseResourceCommand = new DelegateCommand(BrowseResource);
            AdvanceConfigurationCommand = new DelegateCommand(AdvanceConfiguration);
        }

        /// <summary>
        /// Seeds the editor with the model's current XAML. An accepted edit goes both to
        /// UpdatedTextBlockXaml, which SaveResource uses, and to the model, so reopening the editor
        /// starts from the edited layout.
        /// </summary>
        private void AdvanceConfiguration()
        {
            IChildDialogView oNewAdvancedConfiguration = new wAdvancedConfiguration();
            AdvancedConfigurationViewModel oAdvancedConfigurationViewModel = new AdvancedConfigurationViewModel(oNewAdvancedConfiguration);
            oAdvancedConfigurationViewModel.TextBlockXaml = ResourceModel.TextBlockXaml;
            oAdvancedConfigurationViewModel.Init();
            oNewAdvancedConfiguration.DataContext = oAdvancedConfigurationViewModel;
            oAdvancedConfigurationViewModel.OpenView(ViewCore);
            //keep selected text layout
            if (oAdvancedConfigurationViewModel.DialogResult)
            {

                UpdatedTextBlockXaml = oAdvancedConfigurationViewModel.UpdatedTextBlockXaml;
                ResourceModel.TextBlockXaml = UpdatedTextBlockXaml;
            }

        }

        private void BrowseResource()
        {
            // For types other than image or video no filter is set, so any file can be picked.
            OpenFileDialog oOpenDialog = new OpenFileDialog();
            if (SelectedResourceType == Properties.Resource.TextImage)
            {
                oOpenDialog.Filter = "Image Files(*.jpg,*.png,*.jpeg,*.gif)|*.jpg;*.png;*.jpeg;*.gif";
            }
            if (SelectedResourceType == Properties.Resource.TextVideo)
            {
                oOpenDialog.Filter = "Video Files(*.flv,*.mp4,*.avi)|*.flv;*.mp4;*.avi";
            }
            string sFileName = "";

            if (oOpenDialog.ShowDialog() == true)
            {
               
                    if (SelectedResourceType == Properties.Resource.TextImage)
                    {
                        sFileName = oOpenDialog.FileName;
                        string sExtension = Path.GetExtension(sFileName);
                        // The whole extension must match one in the list, in any case. For
                        // example, ".JPG" is accepted, while ".jpgx" is rejected.
                        if (!ImageFilter.Any(s => sExtension.Equals(s, StringComparison.OrdinalIgnoreCase)))
                        {
                            MessageService.ShowError(ViewCore, Properties.Resource.ProperExtension);
                            return;
                        }
                    }
                    if (SelectedResourceType == Properties.Resource.TextVideo)
                    {
                        sFileName = oOpenDialog.FileName;
                        string sExtension = Path.GetExtension(sFileName);
                        if (!VideoFilter.Any(s => sExtension.Equals(s, StringComparison.OrdinalIgnoreCase)))
                        {
                            MessageService.ShowError(ViewCore, Properties.Resource.ProperExtension);
                            return;
                        }
                    }
                // For a type with no filter, such as a text block or a web link, sFileName stays
                // empty. FileInfo would then throw on the empty path.
                ResourceModel.Extension = Path.GetExtension(sFileName);
                FileInfo fileInfo = new FileInfo(sFileName);

                // 300 * 1024 * 1024 = 314,572,800 bytes; a file of exactly that size is refused.
                if (fileInfo.Length >= 300 * 1024 * 1024)
                {
                    MessageService.ShowError(ViewCore, Properties.Resource.FileLimit);
                    return;
                }

                // The whole file is read into memory as the payload.
                ResourceModel.Resource1 = File.ReadAllBytes(sFileName);
                string strFileName = Path.GetFileNameWithoutExtension(sFileName);
                // A name is filled in only when none was typed, and it is cut to 25 characters:
                // "holiday_banner_main_version_2" (29 characters) becomes
                // "holiday_banner_main_versi".
                if (ResourceModel.ResourceName == null || ResourceModel.ResourceName.Trim() == "")
                {
                    if (strFileName.Length >= 25)
                    {
                        ResourceModel.ResourceName = strFileName.Substring(0, 25);
                    }
                    else
                    {
                        ResourceModel.ResourceName = strFileName;
                    }
                }

                //base window text box doesnot show resource name while browsing resource, so to update it
                //we need to raise property changed for resource model
                RaisePropertyChanged("ResourceModel");

                // Keeps the label here; SaveResource later converts it to the enum name.
                ResourceModel.Type = SelectedResourceType;
            }
        }

        //method used to save resource
        private void SaveResource()
        {
            // Failed view validation leaves the dialog open with nothing saved.
            if (!((IResourceView)ViewCore).ValidateData())
            {
                return;
            }
            if (SelectedResourceType == Properties.Resource.TextWebBrowser)
            {
                ResourceModel.Extension = TextBoxExtension;
                // Bytes of a file browsed under another type are dropped. A null link skips the
                // URL check entirely. Resource1 then stays null, and the later null check warns
                // the user.
                ResourceModel.Resource1 = null;
                if (ResourceWebBrowser != null)
                {
                    ResourceWebBrowser = ResourceWebBrowser.Trim();
                    if (CheckUrlExists(ResourceWebBrowser))
                    {
                        if (!ResourceWebBrowser.ToLower().Contains("http://") && !ResourceWebBrowser.ToLower().Contains("https://"))
                        {
                            ResourceWebBrowser = "http://" + ResourceWebBrowser;
                        }
                        // Stored as UTF-16 bytes, which the list view's preview decodes back to
                        // the URL.
                        ResourceModel.Resource1 = System.Text.Encoding.Unicode.GetBytes(ResourceWebBrowser);
                    }
                    else
                    {
                        MessageService.ShowError(ViewCore, Properties.Resource.ValidateUrl);
                        return;
                    }
                }
            }
            else if (SelectedResourceType == Properties.Resource.TextTextBox)
            {
                ResourceModel.Extension = TextBoxExtension;
                // Cleared first, so without an accepted layout edit the null check below warns
                // instead of saving bytes browsed earlier.
                ResourceModel.Resource1 = null;

                if (UpdatedTextBlockXaml != null)
                {
                    ResourceModel.Resource1 = System.Text.Encoding.Unicode.GetBytes(UpdatedTextBlockXaml);
                }
            }
            // For image and video, the bytes and extension set by BrowseResource are kept; only
            // Type changes from label to enum name.
            ResourceModel.Type = EnumsHelper.getResourceTypesStringToEnum(SelectedResourceType).ToString();

            // A null payload covers a file that was never browsed, a null link, or a text block
            // that was never edited.
            if (ResourceModel.Resource1 == null || ResourceModel.Type == null)
            {
                MessageService.ShowWarning(ViewCore, Properties.Resource.ResourceValidation);
                return;
            }
            ResourceManager oResourceManager = new ResourceManager();

            try
            {
                // The Id returned by the insert is kept on the model, which the list view then
                // appends.
                ResourceModel.Id = oResourceManager.InsertResource(ResourceModel);
            }
            catch (Exception ex)
            {
                MessageService.ShowError(ViewCore, Properties.Resource.FileSavingError);
                return;
            }
            // The caller reads DialogResult after OpenView returns, so true marks a completed
            // insert.
            CloseCommand.Execute(null);
            DialogResult = true;
        }



        // fills the resource list
        public void FillResourceTypesList()
        {
            ResourceTypesList = EnumsHelper.GetResourceTypesEnumToString();
            SelectedResourceType = ResourceTypesList[0];

        }

        /// <summary>
        /// Reloads every resource and returns true only if no stored name equals this one after
        /// trimming and lowercasing. For example, " Logo " against a stored "logo" gives false.
        /// </summary>
        public bool CheckForDuplicateResourceName()
        {
            ResourceManager oResourceManager = new ResourceManager();
            ResourceList = oResourceManager.SelectAllResources();
            IEnumerable<ResourceModel> olist = ResourceList.Where(v => v.ResourceName.ToLower().Trim().Equals(ResourceModel.ResourceName.ToLower().Trim()));
            if (olist.Count() == 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Uses a 15-second timeout and returns true only for status Found; any exception gives
        /// false.
        /// </summary>
        private bool CheckUrlExists1(string url)
        {
            if (!url.Contains("http://"))
            {
                url = "http://" + url;
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
            request.Timeout = 15000; //set the timeout to 15 seconds to keep the user from waiting too long for the page to load
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.Found;
                }
            }
            catch (Exception ex) { return false; }
        }
        /// <summary>
        /// Any response obtained without an exception counts as existing. For HTTP, GetResponse
        /// throws WebException on error statuses such as 404 and on a timeout after 3 seconds. A
        /// malformed address throws UriFormatException. All of these give false.
        /// </summary>
        private bool CheckUrlExists(string url)
        {
            url=url.Trim();
           if (!url.ToLower().Contains("http://")&&!url.ToLower().Contains("https://"))
            {
                url = "http://" + url;
            }
            try
            {
                //   verify url
                WebRequest oWebRequest = WebRequest.Create(new Uri(url));
                oWebRequest.Timeout = 3000;
                // The response is closed so its connection is free for the next check.
                using (WebResponse oResponse = oWebRequest.GetResponse())
                {
                    string sURL = oResponse.ResponseUri.ToString();
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }

        }
        /// <summary>
        /// The base call runs first so bindings are notified. Then a change of type shows exactly
        /// one input: browse for image or video, the link box for a web link, or the editor button
        /// for a text block. A label outside these leaves visibility as it was.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            IResourceView oView = ((IResourceView)ViewCore);
            if (e.PropertyName == "SelectedResourceType")
            {
                if (SelectedResourceType == Properties.Resource.TextImage || SelectedResourceType == Properties.Resource.TextVideo)
                {
                    oView.SetVisibilityForBrowseButton(true);
                    oView.SetVisibilityForAdvancedConfigurationButton(false);
                    oView.SetVisibilityForWebBrowserTextBox(false);


                }
                else if (SelectedResourceType == Properties.Resource.TextWebBrowser)
                {
                    oView.SetVisibilityForWebBrowserTextBox(true);
                    oView.SetVisibilityForBrowseButton(false);
                    oView.SetVisibilityForAdvancedConfigurationButton(false);
                }
                else if (SelectedResourceType == Properties.Resource.TextTextBox)
                {
                    oView.SetVisibilityForWebBrowserTextBox(false);
                    oView.SetVisibilityForBrowseButton(false);
                    oView.SetVisibilityForAdvancedConfigurationButton(true);
                }
            }
        }

    }
}
