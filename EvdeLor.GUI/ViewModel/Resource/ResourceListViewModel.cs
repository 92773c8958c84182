/*
 * Loads every stored resource on a background delegate call, swaps each stored type name for its
 * localized label, and publishes the result as ResourceList for the grid. Init must run first: it
 * starts the load, sets IsBusy, and creates the search, add, delete and preview commands, and
 * CallBackResourceList clears IsBusy when the load ends. Search, add and delete push a list to the
 * view through RefreshGrid instead of relying on change notification. Add and text-block preview
 * open a child dialog and read its DialogResult right after OpenView returns. Deletion first
 * checks advertisements and theme layouts for references to the resource.
 */
using CommonUtility.Logging;
using GarbeRel.CommonUtility.Helper;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.ControlTemplates;
using EvdeLor.GUI.Forms;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.View.Base;
using EvdeLor.GUI.View.Resource;
using EvdeLor.GUI.ViewModel.Base;
using EvdeLor.GUI.ViewModel.Resource;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Waf.Applications;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Diagnostics;
using EvdeLor.GUI.Utils;

namespace EvdeLor.GUI.ViewModel.Resource
{
    // View model for managing resource list
    public class ResourceListViewModel : Base.ViewModel
    {

        /// <summary>
        /// Shared by all instances; records failed loads and failures while editing a text block
        /// preview.
        /// </summary>
        static readonly ILog Log = RestoLogManager.GetLogger<ResourceListViewModel>();
        /// <summary>
        /// Set by Init and DeleteResource; cleared by the load callback and at the end of a delete.
        /// </summary>
        private bool _isBusy = false;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Null until FillResourceList finishes. Afterwards each Type holds a localized label
        /// rather than the stored enum name.
        /// </summary>
        private List<ResourceModel> _oResourceList;

        public List<ResourceModel> ResourceList
        {
            get { return _oResourceList; }
            set
            {
                _oResourceList = value;
                RaisePropertyChanged("ResourceList");
            }
        }

        private DelegateCommand _loadNewResourceCommand;

        public DelegateCommand LoadNewResourceCommand
        {
            get
            {
                return _loadNewResourceCommand;
            }
            set
            {
                _loadNewResourceCommand = value;
                RaisePropertyChanged("LoadNewResourceCommand");
            }
        }

        private DelegateCommand _deleteResourceCommand;
        public DelegateCommand DeleteResourceCommand
        {
            get
            {
                return _deleteResourceCommand;
            }
            set
            {
                _deleteResourceCommand = value;
                RaisePropertyChanged("DeleteResourceCommand");
            }
        }

        private DelegateCommand _previewResourceCommand;

        public ResourceModel SelectedResource
        {
            get { return _selectedResource; }
            set
            {
                _selectedResource = value;
                RaisePropertyChanged("SelectedResource");
            }
        }

        public DelegateCommand PreviewResourceCommand
        {
            get { return _previewResourceCommand; }
            set
            {
                _previewResourceCommand = value;
                RaisePropertyChanged("PreviewResourceCommand");
            }
        }

        /// <summary>
        /// The getter trims, so filtering ignores surrounding spaces: "  logo " filters as "logo".
        /// </summary>
        private string _searchTerms = "";
        public string SearchTerms
        {
            get { return _searchTerms.Trim(); }
            set
            {
                _searchTerms = value;
                RaisePropertyChanged("SearchTerms");
            }
        }
        public DelegateCommand SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                _searchCommand = value;
                RaisePropertyChanged("SearchCommand");
            }
        }


        // On ViewModel contructor
        public ResourceListViewModel(IChildDialogView view)
            : base(view)
        {
            // Every confirmation and error below goes through this service, with ViewCore as the
            // owner window.
            MessageService = new System.Waf.Presentation.Services.MessageService();
        }

        /// <summary>
        /// Bound to the grid selection. After a search the grid shows clones, so this may be a copy
        /// rather than an entry of ResourceList.
        /// </summary>
        ResourceModel _selectedResource;
        private DelegateCommand _searchCommand;

        public Mode ViewMode { get; set; }

        // This method is called from GUI when ViewModel is loaded
        public void Init()
        {
            // Raised before the load starts, so the view shows busy until CallBackResourceList
            // runs.
            IsBusy = true;
            // Delegate BeginInvoke runs FillResourceList on a thread-pool thread. The delegate
            // itself is passed as the state object so the callback can call EndInvoke on it.
            delFillResourceList oFillResourceList = new delFillResourceList(FillResourceList);
            oFillResourceList.BeginInvoke(new AsyncCallback(CallBackResourceList), oFillResourceList);
            // The commands are created after the load has started, so they exist before the list
            // is filled. Search and add leave ResourceList alone while it is still null.
            LoadNewResourceCommand = new DelegateCommand(LoadNewResource);
            DeleteResourceCommand = new DelegateCommand(DeleteResource);
            PreviewResourceCommand = new DelegateCommand(PreviewResource);
            SearchCommand = new DelegateCommand(Search);

        }

        /// <summary>
        /// Filters cloned entries, so matching and anything the grid does to the shown rows never
        /// touches ResourceList itself.
        /// </summary>
        private void Search()
        {
            List<ResourceModel> oSearchedResourceList;

            // Nothing to search until the load has filled the list.
            if (ResourceList == null)
            {
                return;
            }

            List<ResourceModel> oCopyResourceList = ResourceList.ConvertAll(x => (ResourceModel)x.Clone());

            // An empty or all-space term shows every cloned entry.
            if (SearchTerms.Trim() == "")
            {
                oSearchedResourceList = oCopyResourceList;

            }
            else
            {
                // Case-insensitive substring match on the name or the localized type label; "logo"
                // finds "Main_Logo".
                oSearchedResourceList = oCopyResourceList.FindAll(v => v.ResourceName.ToLower().Contains(SearchTerms.ToLower())
                        || v.Type.ToLower().Contains(SearchTerms.ToLower())).ToList();
            }
            ((IResourceListView)ViewCore).RefreshGrid(oSearchedResourceList);
        }

        /// <summary>
        /// The branch depends on the localized type label. A web link opens the stored URL through
        /// the shell. A text block opens the layout editor and saves an accepted edit. Any other
        /// type is written to a temp file and opened with its default program.
        /// </summary>
        private void PreviewResource()
        {

            if (SelectedResource == null)
            {
                return;
            }
            string sTempFolder = BackConfiguration.GetTempFolder();
            if (SelectedResource.Type == Properties.Resource.TextWebBrowser)
            {
                ResourceManager oRM = new ResourceManager();

                //Get Url Text from resource string
                string sResourceFile = ObjectHelper.UnicodeByteArrayToString(oRM.SelectResourceFromResourceName(SelectedResource.ResourceName));

                Process.Start(sResourceFile);
                return;
            }
            if (SelectedResource.Type == Properties.Resource.TextTextBox)
            {

                ResourceManager oRM = new ResourceManager();

                //Get Xaml Text from resource string
                string sTextblockXaml = ObjectHelper.UnicodeByteArrayToString(oRM.SelectResourceFromResourceName(SelectedResource.ResourceName));

                IChildDialogView oNewAdvancedConfiguration = new wAdvancedConfiguration();
                AdvancedConfigurationViewModel oAdvancedConfigurationViewModel = new AdvancedConfigurationViewModel(oNewAdvancedConfiguration);
                oAdvancedConfigurationViewModel.TextBlockXaml = sTextblockXaml;
                oAdvancedConfigurationViewModel.Init();
                oNewAdvancedConfiguration.DataContext = oAdvancedConfigurationViewModel;
                try
                {

                    // DialogResult is read right after this call, which relies on OpenView
                    // returning only once the editor closes.
                    oAdvancedConfigurationViewModel.OpenView(ViewCore);
                    //keep selected text layout
                    if (oAdvancedConfigurationViewModel.DialogResult)
                    {

                        // The clone keeps the grid row and SelectedResource unchanged, with the
                        // same label type and old bytes. Only the clone is sent to the store.
                        ResourceModel oTxtResourceModel = (ResourceModel)SelectedResource.Clone();
                        sTextblockXaml = oAdvancedConfigurationViewModel.UpdatedTextBlockXaml;
                        // If the editor returns null XAML, the clone keeps its old bytes and label
                        // type, and the update still runs.
                        if (sTextblockXaml != null)
                        {
                            oTxtResourceModel.Resource1 = System.Text.Encoding.Unicode.GetBytes(sTextblockXaml);

                            // Converts the label back to the enum name the store uses, reversing
                            // the mapping in FillResourceList.
                            oTxtResourceModel.Type = EnumsHelper.getResourceTypesStringToEnum(SelectedResource.Type).ToString();

                        }
                        oTxtResourceModel.TextBlockXaml = sTextblockXaml;

                        ResourceManager oResourceManager = new ResourceManager();

                        try
                        {
                            oResourceManager.UpdateResource(oTxtResourceModel);

                        }
                        catch (Exception ex)
                        {
                            // A failed save skips the preview redraw.
                            MessageService.ShowError(ViewCore, Properties.Resource.FileSavingError);
                            return;
                        }

                        // Redraws the editor's text box preview from the XAML that was just saved.
                        AddChildrenToCanvas(sTextblockXaml, oNewAdvancedConfiguration);
                    }

                }

                catch (Exception ex)
                {
                    // Failures here are only logged; the user sees no message.
                    Log.Error(ex);
                }
            }
            else
            {
                // A new GUID per preview gives each opening its own file, so a file still open in
                // another program is not overwritten.
                string sFilename = Guid.NewGuid().ToString() + SelectedResource.Extension;
                string sPath = Path.Combine(sTempFolder, sFilename);
                ResourceManager oRM = new ResourceManager();

                File.WriteAllBytes(sPath, oRM.SelectResourceFromResourceName(SelectedResource.ResourceName));
                Process.Start(sPath);
            }
        }


        //method used to delete resources
        private void DeleteResource()
        {
            // Delete with nothing selected does nothing and asks nothing.
            if (SelectedResource == null)
            {
                return;
            }
            IsBusy = true;
            ResourceManager oResourceManager = new ResourceManager();
            IResourceListView view = ((IResourceListView)ViewCore);
            if (MessageService.ShowYesNoQuestion(ViewCore, Properties.Resource.DeleteResourceConfirmation))
            {
                string sErrorMessage = "";
                if (CanResourceDeleted(out sErrorMessage, SelectedResource))
                {
                    // Looks up the entry by Id so the original object is removed even when
                    // SelectedResource is a search clone.
                    ResourceModel oResource = ResourceList.Find(v => v.Id == SelectedResource.Id);
                    oResourceManager.DeleteResources(oResource.Id);
                    ResourceList.Remove(oResource);
                    view.RefreshGrid(ResourceList);
                }
            }
            // Reached on every path after the question, including a declined confirmation or a
            // failed reference check.
            IsBusy = false;
        }

        // adds a new resource
        private void LoadNewResource()
        {
            IResourceView oResourceView = new wResource();
            ResourceViewModel oResourceViewModel = new ResourceViewModel(oResourceView);
            oResourceViewModel.FormTitle = Properties.Resource.FormAddResource;
            ResourceModel oNewResourceModel = new ResourceModel();
            oNewResourceModel.InitTextBoxTemplate();
            oResourceViewModel.Init();
            oResourceViewModel.ViewMode = Mode.Add;
            oResourceViewModel.ResourceModel = oNewResourceModel;
            oResourceView.DataContext = oResourceViewModel;
            oResourceViewModel.OpenView(ViewCore);
            // The list is updated only once it has loaded.
            if (oResourceViewModel.DialogResult && ResourceList != null)
            {
                IResourceListView viewResourceList = ((IResourceListView)ViewCore);
                // SaveResource leaves Type as the enum name. Mapping it back to the label keeps
                // the new row consistent with loaded rows for Search and preview. A type outside
                // these four stays as the enum name.
                if (oResourceViewModel.ResourceModel.Type == EnumsHelper.ResourceTypesEnum.IMAGE.ToString())
                {
                    oResourceViewModel.ResourceModel.Type = Properties.Resource.TextImage;
                }
                else if (oResourceViewModel.ResourceModel.Type == EnumsHelper.ResourceTypesEnum.VIDEO.ToString())
                {
                    oResourceViewModel.ResourceModel.Type = Properties.Resource.TextVideo;
                }
                else if (oResourceViewModel.ResourceModel.Type == EnumsHelper.ResourceTypesEnum.TEXTBOX.ToString())
                {
                    oResourceViewModel.ResourceModel.Type = Properties.Resource.TextTextBox;
                }
                else if (oResourceViewModel.ResourceModel.Type == EnumsHelper.ResourceTypesEnum.WEB_BROWSER.ToString())
                {
                    oResourceViewModel.ResourceModel.Type = Properties.Resource.TextWebBrowser;
                }

                // This is the dialog's own model instance, which carries the Id returned by
                // InsertResource.
                ResourceList.Add(oResourceViewModel.ResourceModel);
                viewResourceList.RefreshGrid(ResourceList);
            }

        }

        //  fills the resource list when ViewModel is loaded
        private void FillResourceList()
        {
            // Runs on the worker thread started by Init. Types that match none of the four enum
            // names are left as stored.
            ResourceManager oResourceManager = new ResourceManager();
            // The manager returns types as enum names. Each is replaced with its localized label
            // in place, and Search and the type checks in preview compare against these labels.
            // The list is published only once every label is set.
            List<ResourceModel> oResourceList = oResourceManager.SelectAllResources();
            foreach (ResourceModel oResourceModel in oResourceList)
            {
                if (oResourceModel.Type == EnumsHelper.ResourceTypesEnum.IMAGE.ToString())
                {
                    oResourceModel.Type = Properties.Resource.TextImage;
                }

                if (oResourceModel.Type == EnumsHelper.ResourceTypesEnum.VIDEO.ToString())
                {
                    oResourceModel.Type = Properties.Resource.TextVideo;
                }

                if (oResourceModel.Type == EnumsHelper.ResourceTypesEnum.TEXTBOX.ToString())
                {
                    oResourceModel.Type = Properties.Resource.TextTextBox;
                }

                if (oResourceModel.Type == EnumsHelper.ResourceTypesEnum.WEB_BROWSER.ToString())
                {
                    oResourceModel.Type = Properties.Resource.TextWebBrowser;
                }
            }
            // The setter raises ResourceList changed from the worker thread.
            ResourceList = oResourceList;

        }


        /// <summary>
        /// This is the AsyncCallback for BeginInvoke, so it runs on a worker thread, where a failed
        /// load is logged. The IsBusy setter already raises the change, so the second raise only
        /// repeats it.
        /// </summary>
        public void CallBackResourceList(IAsyncResult ar)
        {
            try
            {
                ((delFillResourceList)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            // Cleared whether EndInvoke succeeded or threw, since the catch takes any exception.
            IsBusy = false;
            RaisePropertyChanged("IsBusy");
        }


        /// <summary>
        /// Empties the editor's text box preview, then adds the canvas parsed from the saved XAML.
        /// Null XAML passes a null canvas on to the view.
        /// </summary>
        public void AddChildrenToCanvas(string pTextBoxXaml, IChildDialogView oNewAdvancedConfiguration)
        {
            IAdvancedConfigurationView oView = ((IAdvancedConfigurationView)oNewAdvancedConfiguration);

            oView.ClearTextBoxPreview();
            Canvas oCanvas = GetCanvasFromXaml(pTextBoxXaml);
            oView.AddChildrenToTextBoxPreview(oCanvas);


        }


        /// <summary>
        /// Returns true only if no advertisement uses the resource Id and no theme's standby or
        /// banner layout holds a control with the selected resource's name. On the first use found,
        /// it shows an error naming the user, sets sErrorMessage to the same text, and returns
        /// false.
        /// </summary>
        public bool CanResourceDeleted(out string sErrorMessage, ResourceModel pResourceModel)
        {
            sErrorMessage = "";
            AdvertiseManager advertiseManager = new AdvertiseManager();
            // Loads every advertisement and takes the first one whose ResourceId matches.
            AdvertiseModel advertisement = advertiseManager.SelectAllAdvertises().Find(v => v.ResourceId == pResourceModel.Id);
            if (advertisement != null)
            {
                // The "\n - " puts the advertisement's name on its own line under the localized
                // message.
                sErrorMessage = Properties.Resource.ResourceIsInUseAdvertise + "\n - " + advertisement.AdvertiseName;
                MessageService.ShowError(ViewCore, sErrorMessage);
                return false;
            }
            List<ThemeModel> oThemeModelList = new ThemeManager().SelectAllThemes();
            foreach (ThemeModel oThemeModel in oThemeModelList)
            {
                // Both layouts of each theme are loaded by id. Themes are checked in list order,
                // with the standby layout before the banner layout.
                oThemeModel.Layout_BannerAdId = new LayoutManager().SelectLayout(oThemeModel.BannerAdId.Value);
                oThemeModel.Layout_StandByAdId = new LayoutManager().SelectLayout(oThemeModel.StandByAdId.Value);

                // Deserializes the layout's control XML into templates and looks for a
                // case-sensitive name match. Controls with no ResourceName are skipped.
                if (SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(oThemeModel.Layout_StandByAdId.ControlXml).Find(v => v.ResourceName != null && v.ResourceName.Equals(SelectedResource.ResourceName)) != null)
                {
                    sErrorMessage = Properties.Resource.ResourceInUseLayout + "\n - " + oThemeModel.ThemeName;
                    MessageService.ShowError(ViewCore, sErrorMessage);
                    return false;
                }
                if (SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(oThemeModel.Layout_BannerAdId.ControlXml).Find(v => v.ResourceName != null && v.ResourceName.Equals(SelectedResource.ResourceName)) != null)
                {
                    sErrorMessage = Properties.Resource.ResourceInUseLayout + "\n - " + oThemeModel.ThemeName;
                    MessageService.ShowError(ViewCore, sErrorMessage);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Encodes the text as UTF-8 into a memory stream and parses it with XamlReader.LoadAsync.
        /// The cast requires the root element to be a Canvas; any other root throws
        /// InvalidCastException. Null input returns null.
        /// </summary>
        public Canvas GetCanvasFromXaml(String pXaml)
        {
            if (pXaml == null)
            {
                return null;
            }
            StreamReader srTextBlockXaml = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(pXaml)));
            XamlReader oXamlReader = new XamlReader();
            return (Canvas)oXamlReader.LoadAsync(srTextBlockXaml.BaseStream);
        }

        /// <summary>
        /// Parameterless and void, so BeginInvoke takes only the callback and its state.
        /// </summary>
        private delegate void delFillResourceList();

    }
}
