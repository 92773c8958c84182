/*
 * Runs the theme list screen: it loads all themes from ThemeManager on a background delegate,
 * shows them through IThemeListView.RefreshGrid, and provides commands to add, edit, copy, delete,
 * search, export and import themes. Export clones the selected theme and loads its banner and
 * stand-by layouts. It then writes the theme file, a resource folder and a resource list file into
 * a temporary folder and zips that folder into a .csd file. Import unzips such a file, inserts
 * each resource under a unique name while recording old-to-new names in OldNameVsNewName, then
 * rewrites the layouts' resource names and inserts the theme. ThemeList is the in-memory list that
 * each command edits and sends back to the grid; it stays null until the background load assigns
 * it.
 */
using System;
using System.Collections.Generic;
using System.Waf.Applications;
using CommonUtility.Logging;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.View.Base;
using EvdeLor.GUI.View.Theme;
using EvdeLor.GUI.ViewModel.Base;
using EvdeLor.GUI.Forms;
using Microsoft.Win32;
using Ionic.Zip;
using System.IO;
using EvdeLor.GUI.ControlTemplates;
using GarbeRel.CommonUtility.Helper;
using System.Linq;

namespace EvdeLor.GUI.ViewModel.Theme
{
    /// <summary>
    /// View model for the theme list dialog; every DelegateCommand property is null until Init
    /// runs.
    /// </summary>
    public class ThemeListViewModel : Base.ViewModel
    {
        /// <summary>
        /// Used here only to record an exception thrown by the background load.
        /// </summary>
        private static readonly ILog Log = RestoLogManager.GetLogger<ThemeListViewModel>();

        /// <summary>
        /// True from Init until CallBackThemeList runs after the background load finishes.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// Backing field for ThemeList; null until FillThemeList assigns the result of
        /// SelectAllThemes.
        /// </summary>
        private List<ThemeModel> _oThemeList;
        private ThemeModel _selectedTheme;
        private DelegateCommand _loadNewThemeCommand;
        private DelegateCommand _editThemeCommand;
        private DelegateCommand _deleteThemeCommand;
        private DelegateCommand _searchCommand;
        private DelegateCommand _exportThemeCommand;
        private ThemeModel _clonedSelectedTheme;
        private DelegateCommand _importThemeCommand;
        private DelegateCommand _copyThemeCommand;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        public List<ThemeModel> ThemeList
        {
            get { return _oThemeList; }
            set
            {
                _oThemeList = value;
                RaisePropertyChanged("ThemeList");
            }
        }

        /// <summary>
        /// Follows the grid selection. CopyTheme and ExportTheme show a message when it is null;
        /// EditTheme and DeleteTheme just return.
        /// </summary>
        public ThemeModel SelectedTheme
        {
            get { return _selectedTheme; }
            set
            {
                _selectedTheme = value;
                RaisePropertyChanged("SelectedTheme");
            }
        }

        public DelegateCommand LoadNewThemeCommand
        {
            get
            {
                return _loadNewThemeCommand;
            }
            set
            {
                _loadNewThemeCommand = value;
                RaisePropertyChanged("LoadNewThemeCommand");
            }
        }

        public DelegateCommand EditThemeCommand
        {
            get
            {
                return _editThemeCommand;
            }
            set
            {
                _editThemeCommand = value;
                RaisePropertyChanged("EditThemeCommand");
            }
        }

        public DelegateCommand DeleteThemeCommand
        {
            get
            {
                return _deleteThemeCommand;
            }
            set
            {
                _deleteThemeCommand = value;
                RaisePropertyChanged("DeleteThemeCommand");
            }
        }

        private string _searchTerms = "";
        public string SearchTerms
        {
            // The getter trims, so "  blue " searches for "blue", and a whitespace-only entry
            // counts as empty in Search.
            get { return _searchTerms.Trim(); }
            set
            {
                _searchTerms = value;
                RaisePropertyChanged("SearchTerms");
            }
        }

        public DelegateCommand SearchCommand
        {
            get
            {
                return _searchCommand;
            }
            set
            {
                _searchCommand = value;
                RaisePropertyChanged("SearchCommand");
            }
        }

        public DelegateCommand ExportThemeCommand
        {
            get
            {
                return _exportThemeCommand;
            }
            set
            {
                _exportThemeCommand = value;
                RaisePropertyChanged("ExportThemeCommand");
            }
        }

        public DelegateCommand ImportThemeCommand
        {
            get
            {
                return _importThemeCommand;
            }
            set
            {
                _importThemeCommand = value;
                RaisePropertyChanged("ImportThemeCommand");
            }
        }

        public DelegateCommand CopyThemeCommand
        {
            get
            {
                return _copyThemeCommand;
            }
            set
            {
                _copyThemeCommand = value;
                RaisePropertyChanged("CopyThemeCommand");
            }
        }

        /// <summary>
        /// Maps each resource name as written in an imported package to the name it was stored
        /// under after renaming. LoadResourceXml fills it and LoadTheme reads it, so the two must
        /// run in that order on the same package.
        /// </summary>
        private Dictionary<string, string> OldNameVsNewName = new Dictionary<string, string>();

        /// <summary>
        /// The message service is created here because Copy, Export, Delete and CanThemeDeleted use
        /// it for prompts and errors.
        /// </summary>
        public ThemeListViewModel(IChildDialogView view)
            : base(view)
        {
            MessageService = new System.Waf.Presentation.Services.MessageService();
        }

        /// <summary>
        /// Starts the theme load in the background, then wires the commands, which therefore exist
        /// while ThemeList may still be null.
        /// </summary>
        public void Init()
        {
            IsBusy = true;
            // BeginInvoke runs FillThemeList on a thread-pool thread and passes the delegate
            // itself as state, which CallBackThemeList needs to call EndInvoke.
            delFillThemeList oFillThemeList = new delFillThemeList(FillThemeList);
            oFillThemeList.BeginInvoke(new AsyncCallback(CallBackThemeList), oFillThemeList);

            LoadNewThemeCommand = new DelegateCommand(LoadNewTheme);
            EditThemeCommand = new DelegateCommand(EditTheme);
            DeleteThemeCommand = new DelegateCommand(DeleteTheme);
            SearchCommand = new DelegateCommand(Search);
            ExportThemeCommand = new DelegateCommand(ExportTheme);
            ImportThemeCommand = new DelegateCommand(ImportTheme);
            CopyThemeCommand = new DelegateCommand(CopyTheme);
        }


        /// <summary>
        /// Duplicates the selected theme as a new record whose name does not clash with any name in
        /// ThemeList.
        /// </summary>
        private void CopyTheme()
        {
            if (SelectedTheme == null)
            {
                this.MessageService.ShowMessage(ViewCore, Properties.Resource.CopyTheme);
                return;
            }
            //if theme already exists add (1) at the end of the theme name

            var themeCopy = (ThemeModel)SelectedTheme.Clone();
            // The list items are loaded without their layouts, so both layouts are fetched by the
            // stored layout Ids before copying.
            themeCopy.Layout_BannerAdId = new LayoutManager().SelectLayout(themeCopy.BannerAdId.Value);
            themeCopy.Layout_StandByAdId = new LayoutManager().SelectLayout(themeCopy.StandByAdId.Value);
            // Ids on the copy and its two layouts are reset to 0 so the copy carries none of the
            // original's keys into InsertTheme.
            themeCopy.BannerAdId = 0;
            themeCopy.StandByAdId = 0;
            themeCopy.Id = 0;
            themeCopy.Layout_BannerAdId.Id = 0;
            themeCopy.Layout_StandByAdId.Id = 0;
            var sameThemeNameCount = 1;
            var cachedThemeName = themeCopy.ThemeName + "";
            // Exact, case-sensitive match against the in-memory list only. For example, with
            // "Blue" and "Blue (1)" present, copying "Blue" tries "Blue (1)", finds it taken, and
            // ends with "Blue (2)".
            while (ThemeList.Exists(v => v.ThemeName == themeCopy.ThemeName))
            {
                themeCopy.ThemeName = cachedThemeName + " (" + sameThemeNameCount + ")";
                sameThemeNameCount++;

            }

            var oThemeManager = new ThemeManager();

            // The Id returned by InsertTheme is stored on the copy so later edits and deletes can
            // find it by Id.
            themeCopy.Id = oThemeManager.InsertTheme(themeCopy);

            var viewCore = (IThemeListView)ViewCore;
            // The copy is appended to ThemeList directly rather than reloading all themes.
            ThemeList.Add(themeCopy);
            viewCore.RefreshGrid(ThemeList);
        }
        /// <summary>
        /// Asks for a .csd package, extracts it to a fresh temporary folder, then imports resources
        /// before the theme. That order is needed because the theme's layouts are rewritten using
        /// the names recorded during the resource import.
        /// </summary>
        private void ImportTheme()
        {
            // Configure open file dialog box
            var dlg = new OpenFileDialog();
            dlg.Title = Properties.Resource.ImportDialogTitle;
            dlg.Filter = "zip files (*.csd)|*.csd";
            // Show open file dialog box
            bool? result = dlg.ShowDialog();
            // Process open file dialog box results
            if (result == true)
            {
                //Create the temporary folder for theme import  
                string tempFolderPath = BackConfiguration.GetTempFolder();
                //Zip extract all theme files to temporary folder
                ExtractZipFile(dlg.FileName, tempFolderPath);
                //load all resource files from theme zip to database
                LoadResourceXml(tempFolderPath);
                //Load theme file from theme zip which content layout list and other theme properties
                LoadTheme(tempFolderPath);
            }
        }

        /// <summary>
        /// Unpacks every entry of the archive into destPath, keeping each entry's relative path
        /// below it.
        /// </summary>
        public void ExtractZipFile(string zipFileName,string destPath)
        {
            if (zipFileName == null)
            {
                throw new ArgumentNullException("zipFileName");
            }
            if (destPath == null)
            {
                throw new ArgumentNullException("destPath");
            }
            using (ZipFile zip = ZipFile.Read(zipFileName))
            {
                foreach (ZipEntry entry in zip)
                {
                    // An entry whose name resolves outside destPath, for example one starting with
                    // "../", is skipped without any error.
                    if (!IsPathInFolder(destPath, Path.Combine(destPath, entry.FileName)))
                    {
                        continue;
                    }
                    entry.Extract(destPath);
                }

            }
        }

        /// <summary>
        /// Tells whether path, once made absolute, lies under folderPath. The comparison is ordinal
        /// and ignores case.
        /// </summary>
        private static bool IsPathInFolder(string folderPath, string path)
        {
            // An empty folder path means the current directory.
            string folder = Path.GetFullPath(folderPath.Length == 0 ? "." : folderPath);
            // The trailing separator keeps "C:\tmp" from matching "C:\tmp2\a.png", since the test
            // becomes StartsWith("C:\tmp\").
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads the resource list file from an extracted package and inserts each resource into
        /// the database. Before each insert it renames the resource when its name collides with a
        /// stored one, and records the original-to-new name.
        /// </summary>
        public void LoadResourceXml(string sourcePath)
        {
            if (sourcePath == null)
            {
                throw new ArgumentNullException("sourcePath");
            }

            // The map is cleared per import so names from an earlier package cannot leak into this
            // one.
            OldNameVsNewName = new Dictionary<string, string>();

            //Arrange resource.xml file path
            string filePath = Path.Combine(sourcePath, BackConfiguration.RESOURCE_FILE_NAME);

            // Without a resource list file nothing is inserted and the map stays empty, so
            // LoadTheme leaves all resource names unchanged.
            if (File.Exists(filePath))
            {
                string fileContent = File.ReadAllText(filePath);

                //Deserialize resource.xml file content
                List<ResourceModel> oResourceList = SerializationHelper.DeserializeObjectsByXmlSerializer<ResourceModel>(fileContent);

                if (oResourceList != null)
                {
                    //Generate each resource files
                    foreach (ResourceModel oResource in oResourceList)
                    {
                        //Get exact path of image to load from temporary folder 
                        string resourceFolderPath = Path.Combine(sourcePath, BackConfiguration.RESOURCE_FOLDER_NAME);
                        // The image file name is the exported resource Id plus its extension, e.g.
                        // Id 42 with ".png" gives "42.png", matching the names DownloadResources
                        // writes.
                        string imagePath = Path.Combine(resourceFolderPath, oResource.Id + oResource.Extension);
                        // A resource whose file would lie outside the resource folder is neither
                        // inserted nor mapped.
                        if (!IsPathInFolder(resourceFolderPath, imagePath))
                        {
                            continue;
                        }

                        //If same resource name exists add a number at the end of the resource name
                        int index = 0;
                        // The stored names are fetched again for every resource, so resources
                        // inserted earlier in this loop also count as collisions.
                        List<string> allResources = new ResourceManager().GetAllResourceName();
                        var cachedResourceName = oResource.ResourceName;
                        // This is a substring test, and numbering starts at 0. With "Logo" stored,
                        // importing "Logo" becomes "Logo (0)". Importing "Log" is also renamed,
                        // because "Logo" contains it.
                        while (allResources.Exists(v => v.Contains(oResource.ResourceName)))
                        {
                            oResource.ResourceName = string.Format("{0} ({1})", cachedResourceName, index);
                            index++;
                        }

                        // The bytes come from the extracted file. A missing file makes
                        // ReadAllBytes throw and stops the import after any resources already
                        // inserted.
                        oResource.Resource1 = File.ReadAllBytes(imagePath);

                        //Insert resource.xml model in temporary folder to configuration database with new properties
                        oResource.Id = 0;
                        // Id is cleared before the insert and replaced by the new database Id.
                        oResource.Id = new ResourceManager().InsertResource(oResource);

                        //Add new ResourceName to Dictionary       
                        string newResourceName = oResource.ResourceName;
                        // Add throws if the same original name occurs twice in the resource list
                        // file.
                        OldNameVsNewName.Add(cachedResourceName, newResourceName);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the theme file from an extracted package, rewrites its resource names using
        /// OldNameVsNewName, gives it a name not already in ThemeList, inserts it and adds it to
        /// the grid.
        /// </summary>
        public void LoadTheme(string sourcePath)
        {
            if (sourcePath == null)
            {
                throw new ArgumentNullException("sourcePath");
            }

            //Arrange theme.xml file path
            string filePath = Path.Combine(sourcePath, BackConfiguration.THEME_FILE_NAME);

            if (File.Exists(filePath))
            {
                string fileContent = File.ReadAllText(filePath);

                //Deserialize theme.xml file content to ThemeModel object
                ThemeModel newThemeModel = SerializationHelper.DeserializeObjectByXmlSerializer<ThemeModel>(fileContent);

                // If the theme cannot be read, the method returns; resources already inserted by
                // LoadResourceXml stay in the database.
                if (newThemeModel == null)
                {
                    return;
                }

                //Because resource names are updated when they are input, their ResourceNames in ControlXml should also be updated.
                List<ControlXmlTemplate> oBannerControlXmlTemplateList = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(newThemeModel.Layout_BannerAdId.ControlXml);

                // Controls with no resource name, or with one not renamed during import, keep
                // their name as is.
                foreach (ControlXmlTemplate oTemplate in oBannerControlXmlTemplateList)
                {
                    if (oTemplate.ResourceName == "" || oTemplate.ResourceName == null ||
                       !OldNameVsNewName.ContainsKey(oTemplate.ResourceName))
                    {
                        continue;
                    }

                    oTemplate.ResourceName = OldNameVsNewName[oTemplate.ResourceName];
                }

                // The edited control list is serialized back so the stored layout refers to the
                // new resource names.
                string newBannerControlXml = SerializationHelper.SerializeObjectsByXmlSerializer(oBannerControlXmlTemplateList);
                newThemeModel.Layout_BannerAdId.ControlXml = newBannerControlXml;


                //Because resource names are updated when they are input, their ResourceNames in ControlXml should also be updated.
                List<ControlXmlTemplate> oStandByControlXmlTemplateList = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(newThemeModel.Layout_StandByAdId.ControlXml);

                foreach (ControlXmlTemplate oTemplate in oStandByControlXmlTemplateList)
                {
                    if (oTemplate.ResourceName == "" || oTemplate.ResourceName == null ||
                       !OldNameVsNewName.ContainsKey(oTemplate.ResourceName))
                    {
                        continue;
                    }

                    oTemplate.ResourceName = OldNameVsNewName[oTemplate.ResourceName];
                }

                string newStandByControlXml = SerializationHelper.SerializeObjectsByXmlSerializer(oStandByControlXmlTemplateList);
                newThemeModel.Layout_StandByAdId.ControlXml = newStandByControlXml;
                //If there is any theme with the same theme name from model, rename theme name by adding (number of any same theme name theme) at the end
                int index = 1;
                string cachedThemeName = newThemeModel.ThemeName;
                // The comparison ignores case and surrounding spaces, and numbering starts at 1.
                // With "Night" present, importing "NIGHT" becomes "NIGHT (1)".
                while (ThemeList.Exists(v => v.ThemeName.ToLower().Trim() == newThemeModel.ThemeName.ToLower().Trim()))
                {
                    newThemeModel.ThemeName = string.Format("{0} ({1})", cachedThemeName, index);
                    index++;
                }
                //Insert loaded theme.xml model to configuration database with new properties
                var oThemeManager = new ThemeManager();

                // The returned Id is stored so the new list item can be edited or deleted by Id.
                newThemeModel.Id = oThemeManager.InsertTheme(newThemeModel);

                var viewCore = (IThemeListView)ViewCore;
                ThemeList.Add(newThemeModel);
                viewCore.RefreshGrid(ThemeList);
            }
        }

        /// <summary>
        /// Writes the selected theme and the images its layouts use into a .csd archive chosen by
        /// the user.
        /// </summary>
        private void ExportTheme()
        {
            if (SelectedTheme == null)
            {
                this.MessageService.ShowMessage(ViewCore, Properties.Resource.ExportTheme);
                return;
            }

            // Configure save file dialog box
            SaveFileDialog dlg = new SaveFileDialog
            {
                Title = Properties.Resource.ExportDialogTitle,
                Filter = "zip files (*.csd)|*.csd",
                FileName = SelectedTheme.ThemeName

            };
            // Show save file dialog box
            bool? result = dlg.ShowDialog();
            // Process save file dialog box results 
            if (result != true)
            {
                return;
            }
            // The chosen path is kept before building the package, because dlg is not read again.
            string targetPath = dlg.FileName;

            // A clone is exported so SelectedTheme itself keeps its Ids and layouts.
            ThemeModel themeToExport = (ThemeModel)SelectedTheme.Clone();
            themeToExport.Layout_BannerAdId = new LayoutManager().SelectLayout(themeToExport.BannerAdId.Value);
            themeToExport.Layout_StandByAdId = new LayoutManager().SelectLayout(themeToExport.StandByAdId.Value);
            // Ids are zeroed in the written file, because import inserts the theme as a new
            // record.
            themeToExport.BannerAdId = 0;
            themeToExport.StandByAdId = 0;
            themeToExport.Id = 0;
            themeToExport.Layout_BannerAdId.Id = 0;
            themeToExport.Layout_StandByAdId.Id = 0;

            //Create the temporary folder for theme download  
            string tempFolderPath = BackConfiguration.GetTempFolder();

            //Download theme     
            DownloadTheme(themeToExport, tempFolderPath);

            //Download all images in each resource of theme
            DownloadResources(themeToExport, tempFolderPath);

            //Zip all files in temporary folder to selected file path
            CreateZipFile(tempFolderPath, targetPath);

        }

        /// <summary>
        /// Zips the whole temporary folder, so the archive holds the theme file, the resource list
        /// file and the resource folder laid out as ExtractZipFile later restores them.
        /// </summary>
        public void CreateZipFile(string pTempFolderPath, string targetFilePath)
        {

            using (ZipFile zip = new ZipFile())
            {
                zip.AddDirectory(pTempFolderPath);
                zip.Save(targetFilePath);
            }

        }

        /// <summary>
        /// Serializes the theme, including both loaded layouts, into the theme file in targetPath;
        /// nothing is written when serialization returns null.
        /// </summary>
        public void DownloadTheme(ThemeModel source, string targetPath)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (targetPath == null)
            {
                throw new ArgumentNullException("targetPath");
            }

            string serializedThemeModel = SerializationHelper.SerializeObjectByXmlSerializer(source);

            if (serializedThemeModel != null)
            {
                File.WriteAllText(Path.Combine(targetPath, BackConfiguration.THEME_FILE_NAME),
                    serializedThemeModel);
            }


        }

        /// <summary>
        /// Writes one image file per distinct resource used by either layout, plus a resource list
        /// file describing those resources, into targetPath.
        /// </summary>
        public void DownloadResources(ThemeModel source, string targetPath)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (targetPath == null)
            {
                throw new ArgumentNullException("targetPath");
            }

            // The resource folder is created when missing, so callers only need targetPath to
            // exist.
            string sResourceFolderPath = Path.Combine(targetPath, BackConfiguration.RESOURCE_FOLDER_NAME);
            if (!Directory.Exists(sResourceFolderPath))
            {
                Directory.CreateDirectory(sResourceFolderPath);
            }

            // A layout whose control XML deserializes to null counts as having no controls.
            List<ControlXmlTemplate> oBannerTemplateList = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(source.Layout_BannerAdId.ControlXml) ?? new List<ControlXmlTemplate>();

            //Loading second layout to list<ControlXmlTemplate>
            List<ControlXmlTemplate> oStandByTemplateList = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(source.Layout_StandByAdId.ControlXml) ?? new List<ControlXmlTemplate>();

            // Only controls of type "ImageTemplate" with a resource name are exported, one per
            // resource name: import maps each name once and fails on a repeated one.
            List<ControlXmlTemplate> usedControls =
                oBannerTemplateList.Union(oStandByTemplateList).Where(template =>
                    !string.IsNullOrEmpty(template.ResourceName) && template.ControlType == "ImageTemplate")
                    .GroupBy(template => template.ResourceName).Select(group => group.First()).ToList();

            // Each used resource is looked up by name, its image is saved if needed, and its model
            // is returned for the list serialized into the resource list file.
            string output = SerializationHelper.SerializeObjectsByXmlSerializer(
                usedControls.Select(template =>
                {
                    ResourceModel resource = new ResourceManager().SelectResource(template.ResourceName);
                    // The same Id-plus-extension file name that LoadResourceXml looks for on
                    // import.
                    string path = Path.Combine(sResourceFolderPath, resource.Id + resource.Extension);
                    // A resource used by several controls is written to disk only once, since its
                    // file name depends only on its Id.
                    // SelectResource leaves the content out, so the bytes are read by name.
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path, new ResourceManager().SelectResourceFromResourceName(template.ResourceName));
                    }

                    return resource;
                }).ToList());

            // When serialization returns null, no resource list file is written and import then
            // inserts no resources.
            if (output != null)
            {
                File.WriteAllText(Path.Combine(targetPath, BackConfiguration.RESOURCE_FILE_NAME),
               output);
            }


        }

        /// <summary>
        /// Filters a cloned copy of ThemeList by a case-insensitive substring of the theme name or
        /// the resolution, and shows the result without changing ThemeList.
        /// </summary>
        private void Search()
        {
            List<ThemeModel> searchResult;
            // Nothing to search until the load has filled the list.
            if (ThemeList == null)
            {
                return;
            }
            // The grid gets clones, so items shown after a search are separate objects from those
            // in ThemeList.
            var oCachedThemeList =
                ThemeList.ConvertAll(x => (ThemeModel)x.Clone());

            if (SearchTerms.Trim() == "")
            {
                searchResult = oCachedThemeList;
            }
            else
            {
                // For example, terms "1080" match a theme whose Resolution is "1920x1080" even
                // when its name does not contain them.
                searchResult = oCachedThemeList.FindAll(v => v.ThemeName.ToLower().Contains(SearchTerms.ToLower()) || v.Resolution.ToLower().Contains(SearchTerms.ToLower())).ToList();
            }

            IThemeListView viewCore = (IThemeListView)ViewCore;
            // Only the grid changes. The next add, edit, copy, import or delete sends the full
            // ThemeList again and drops the filter.
            viewCore.RefreshGrid(searchResult);

        }

        /// <summary>
        /// Runs on the worker thread started by Init, so the ThemeList change notification is
        /// raised from that thread.
        /// </summary>
        public void FillThemeList()
        {
            var oThemeManager = new ThemeManager();
            ThemeList = oThemeManager.SelectAllThemes();
        }

        /// <summary>
        /// Runs on the worker thread once FillThemeList has returned or thrown; a throw is logged.
        /// </summary>
        public void CallBackThemeList(IAsyncResult ar)
        {
            try
            {
                ((delFillThemeList)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            // Reached whether the load succeeded or threw, so the busy state clears either way;
            // after a failure ThemeList stays null.
            IsBusy = false;
            RaisePropertyChanged("IsBusy");
        }

        /// <summary>
        /// Signature used by Init to run FillThemeList through BeginInvoke and EndInvoke.
        /// </summary>
        private delegate void delFillThemeList();

        /// <summary>
        /// Deletes the selected theme after a yes/no confirmation, unless a device still uses it.
        /// </summary>
        private void DeleteTheme()
        {
            var oThemeManager = new ThemeManager();

            var viewCore = (IThemeListView)ViewCore;
            // Delete with nothing selected does nothing and asks nothing.
            if (SelectedTheme == null)
            {
                return;
            }
            if (MessageService.ShowYesNoQuestion(ViewCore, Properties.Resource.DeleteThemeConfirmation))
            {
                // CanThemeDeleted shows its own error, so a refusal here needs no further message.
                if (CanThemeDeleted())
                {
                    // The list item is found by Id rather than by reference, because the selection
                    // may be a different object, such as a clone shown after Search.
                    ThemeModel themeToDelete = ThemeList.Find(v => v.Id == SelectedTheme.Id);
                    oThemeManager.DeleteTheme(themeToDelete.Id);
                    ThemeList.Remove(themeToDelete);
                    viewCore.RefreshGrid(ThemeList);
                }
            }
        }

        /// <summary>
        /// Opens the theme dialog on the selected theme.
        /// </summary>
        private void EditTheme()
        {
            LoadThemeWindow(Mode.Edit);


        }

        /// <summary>
        /// Opens the theme dialog on a new theme with default layouts.
        /// </summary>
        private void LoadNewTheme()
        {
            LoadThemeWindow(Mode.Add);

        }

        #region LoadThemeForm

        /// <summary>
        /// Builds the theme dialog with its view model and shows it. If it closes with a positive
        /// result, the list is updated: a new theme is appended, or an edited one replaces the
        /// entry with the same Id.
        /// </summary>
        private void LoadThemeWindow(Mode pMode)
        {
            IChildDialogView oThemeView = new wTheme();

            ThemeViewModel moTheme = new ThemeViewModel(oThemeView);
            moTheme.ViewMode = pMode;

            ThemeModel oThemeModel;
            if (pMode == Mode.Edit)
            {
                if (SelectedTheme == null)
                {
                    return;
                }

                // The layouts are loaded onto SelectedTheme itself, not onto a copy.
                oThemeModel = SelectedTheme;
                oThemeModel.Layout_BannerAdId = new LayoutManager().SelectLayout(oThemeModel.BannerAdId.Value);
                oThemeModel.Layout_StandByAdId = new LayoutManager().SelectLayout(oThemeModel.StandByAdId.Value);


                moTheme.FormTitle = Properties.Resource.FormEditTheme;
            }
            else
            {
                oThemeModel = new ThemeModel();
                oThemeModel.InitBannerLayout();
                oThemeModel.InitStandByLayout();
                moTheme.FormTitle = Properties.Resource.FormAddTheme;
            }

            // The dialog edits a clone, so the list item changes only when the dialog's result is
            // taken below.
            moTheme.ThemeModel = (ThemeModel)oThemeModel.Clone();

            moTheme.Init();

            oThemeView.DataContext = moTheme;

            // DialogResult and ThemeModel are read only after OpenView returns.
            moTheme.OpenView(this.ViewCore);

            // The list is updated only once it has loaded.
            if (moTheme.DialogResult && ThemeList != null)
            {
                IThemeListView viewCore = (IThemeListView)ViewCore;

                if (pMode == Mode.Add)
                {
                    ThemeList.Add(moTheme.ThemeModel);
                }
                else
                {
                    // The edited theme replaces the list entry with the same Id.
                    ThemeModel themeToEdit = ThemeList.Find(v => v.Id == moTheme.ThemeModel.Id);
                    ThemeList[ThemeList.IndexOf(themeToEdit)] = moTheme.ThemeModel;
                }

                viewCore.RefreshGrid(ThemeList);
            }
        }
        #endregion

        #region MyRegion
        /// <summary>
        /// Returns false, after showing an error naming one device, when any device's ThemeId
        /// equals the selected theme's Id.
        /// </summary>
        private bool CanThemeDeleted()
        {
            var allDevices = new DeviceManager().SelectAllDevices();
            // All devices are loaded and searched in memory; only the first match is named in the
            // message.
            DeviceModel deviceWhereUsed = allDevices.Find(v => v.ThemeId == this.SelectedTheme.Id);
            if (deviceWhereUsed != null)
            {
                string errorMessage = Properties.Resource.ThemeInUseDevice + "\n - " + deviceWhereUsed.DeviceName;
                MessageService.ShowError(ViewCore, errorMessage);
                return false;
            }
            return true;
        }
        #endregion
    }
}
