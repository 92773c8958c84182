/*
 * The view model behind a theme dialog. It holds the theme being created or edited, splits its
 * "WxH" resolution into separate width and height for editing, and joins them again when saving
 * through ThemeManager. Init must run after ViewMode and ThemeModel are set, because it creates
 * the commands and, in edit mode, reads ThemeModel.Resolution. The two layout commands validate
 * the view, then build a LayoutViewModel over a new wLayout window and open it over this dialog.
 * Opening a layout also sets IsLayoutDirty, which CloseTheme uses to choose the dialog result.
 */
using System.Collections.Generic;
using System.Linq;
using CommonUtility.Logging;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Theme;

namespace EvdeLor.GUI.ViewModel.Theme
{
    using System.Waf.Applications;
    using System.Waf.Presentation;

    using EvdeLor.GUI.View.Base;
    using EvdeLor.GUI.ViewModel.Base;
    using EvdeLor.GUI.ViewModel.Layout;
    using EvdeLor.GUI.Forms;
    using EvdeLor.GUI.Properties;

    public class ThemeViewModel : ViewModel
    {
        private ThemeModel _themeModel;
        private DelegateCommand _saveThemeCommand;
        private List<ThemeModel> _oThemeList;
        private string _formTitle;
        private string _resolutionWidth;
        private string _resolutionHeight;

        private DelegateCommand _viewBannerLayoutCommand;
        private DelegateCommand _viewStandByAdLayoutCommand;

        /// <summary>
        /// These hold the most recently opened banner and stand-by layout view models. Each
        /// LoadLayoutWindow call replaces the one for its mode.
        /// </summary>
        private LayoutViewModel moBannerLayoutViewModel;
        private LayoutViewModel moStandByLayoutViewModel;
     
        private static readonly ILog Log = RestoLogManager.GetLogger<ThemeViewModel>();

        /// <summary>
        /// Set to true once a layout window has been opened from this dialog. From then on
        /// CloseTheme reports false instead of true.
        /// </summary>
        public bool IsLayoutDirty = false;

        public ThemeModel ThemeModel
        {
            get { return _themeModel; }
            set
            {
                _themeModel = value;
                RaisePropertyChanged("ThemeModel");
            }
        }

        public DelegateCommand SaveThemeCommand
        {
            get { return _saveThemeCommand; }
            set
            {
                _saveThemeCommand = value;
                RaisePropertyChanged("SaveThemeCommand");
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

        public string FormTitle
        {
            get { return _formTitle; }
            set
            {
                _formTitle = value;
                RaisePropertyChanged("FormTitle");
            }
        }

        public string ResolutionWidth
        {
            get { return this._resolutionWidth; }
            set
            {
                _resolutionWidth = value;
                RaisePropertyChanged("ResolutionWidth");
            }
        }

        public string ResolutionHeight
        {
            get { return this._resolutionHeight; }
            set
            {
                _resolutionHeight = value;
                RaisePropertyChanged("ResolutionHeight");
            }
        }

        public DelegateCommand ViewBannerLayoutCommand
        {
            get { return _viewBannerLayoutCommand; }
            set
            {
                _viewBannerLayoutCommand = value;
                RaisePropertyChanged("ViewBannerLayoutCommand");
            }
        }

        public DelegateCommand ViewStandByAdLayoutCommand
        {
            get { return _viewStandByAdLayoutCommand; }
            set
            {
                _viewStandByAdLayoutCommand = value;
                RaisePropertyChanged("ViewStandByAdLayoutCommand");
            }
        }

        /// <summary>
        /// A plain auto property with no change notification. LoadLayoutWindow sets it while a
        /// layout view model is being built.
        /// </summary>
        public bool IsBusy { get; set; }

        public ThemeViewModel(IChildDialogView view) : base(view)
        {
            // This service shows the warning raised by ValidateThemeResolution.
            this.MessageService = new System.Waf.Presentation.Services.MessageService();
        }

        public void Init()
        {
            ViewBannerLayoutCommand = new DelegateCommand(this.ViewBannerLayout);
            ViewStandByAdLayoutCommand = new DelegateCommand(this.ViewStandByAdLayout);
            SaveThemeCommand = new DelegateCommand(this.SaveTheme);
            CloseThemeCommand = new DelegateCommand(this.CloseTheme);

            // Only edit mode splits the stored resolution. A new theme keeps whatever width and
            // height were assigned before Init.
            if (ViewMode == Mode.Edit)
            {
                // Resolution is stored as width, 'x', height, so "1280x720" splits into "1280" and
                // "720". A value without an 'x' gives a single element, and indexing [1] then
                // throws.
                var oResolution = ThemeModel.Resolution.Split('x');

                ResolutionWidth = oResolution[0];
                ResolutionHeight = oResolution[1];
            }
        }

        private DelegateCommand _closeThemeCommand;

        public DelegateCommand CloseThemeCommand
        {
            get { return _closeThemeCommand; }
            set
            {
                _closeThemeCommand = value;
                RaisePropertyChanged("CloseThemeCommand");
            }
        }

        private void CloseTheme()
        {
            var oView = (wTheme)ViewCore;
            // A dirty layout makes the close report false, even though the layout window has
            // already been shown.
            if (IsLayoutDirty)
            {
                oView.DialogResult = false;
                return;
            }
            oView.DialogResult = true;
        }

        private void ViewStandByAdLayout()
        {
            Log.Trace("ViewBannerLayout");

            // The view's own field validation must pass before the resolution check runs. The
            // dirty flag is set and the window opened only after both pass.
            if (!((IThemeView)ViewCore).ValidateData()) return;

            if (!ValidateThemeResolution()) return;

            this.IsLayoutDirty = true;
            LoadLayoutWindow(AdTypeMode.StandByAdType);
        }

        private void ViewBannerLayout()
        {
            Log.Trace("ViewBannerLayout");

            if (!((IThemeView)ViewCore).ValidateData()) return;
            Log.Trace("ViewBannerLayout Validated");

            if (!ValidateThemeResolution()) return;
            Log.Trace("ViewBannerLayout ThemeResolution Validated");

            this.IsLayoutDirty = true;
            LoadLayoutWindow(AdTypeMode.BannerAdType);
        }

        private bool ValidateThemeResolution()
        {
            // This fails only when both values are null. If either width or height is set, the
            // check passes.
            if (ResolutionHeight == null && ResolutionWidth == null)
            {
                MessageService.ShowWarning(ViewCore, Resource.ValidateResolution);
                return false;
            }

            return true;
        }

        private void LoadLayoutWindow(AdTypeMode pAdTypeMode)
        {
            // Cleared in each branch just before OpenView, so it stays true only while the layout
            // view model is being set up.
            IsBusy = true;

            // One new wLayout window is created per call. Whichever branch runs binds it to its
            // view model through DataContext.
            var view = new wLayout();
            switch (pAdTypeMode)
            {
                case AdTypeMode.BannerAdType:
                    {
                        // This replaces any banner layout view model kept from an earlier call.
                        moBannerLayoutViewModel = new LayoutViewModel(view);
                        moBannerLayoutViewModel.ViewMode = pAdTypeMode;
                        moBannerLayoutViewModel.LayoutModel = ThemeModel.Layout_BannerAdId;
                        // The title gets the resolution appended. For example, width "1280" and
                        // height "720" append "-(1280x720)" to the resource text.
                        moBannerLayoutViewModel.FormTitle = Resource.FormNewBannerLayout
                                                          + "-(" + ResolutionWidth + "x" + ResolutionHeight + ")";
                        moBannerLayoutViewModel.ResolutionHeight = ResolutionHeight;
                        moBannerLayoutViewModel.ResolutionWidth = ResolutionWidth;
                        // Orientation and resolution are copied from this dialog before Init, so
                        // the banner layout's Init sees them.
                        moBannerLayoutViewModel.IsLandscape = ThemeModel.IsLandscape;
                        Log.Info("Loading Banner Layout");
                        moBannerLayoutViewModel.Init();
                        Log.Info("Loaded Banner Layout");
                        view.DataContext = moBannerLayoutViewModel;
                        IsBusy = false;
                        moBannerLayoutViewModel.OpenView(ViewCore);
                    }
                    break;
                case AdTypeMode.StandByAdType:
                // Any mode other than BannerAdType falls through to the stand-by branch.
                default:
                    {
                        moStandByLayoutViewModel = new LayoutViewModel(view);
                        moStandByLayoutViewModel.ViewMode = pAdTypeMode;
                        moStandByLayoutViewModel.LayoutModel = ThemeModel.Layout_StandByAdId;
                        moStandByLayoutViewModel.FormTitle = Resource.FormNewStandByLayout
                                                          + "-(" + ResolutionWidth + "x" + ResolutionHeight + ")";
                        // In this branch Init runs before resolution and orientation are assigned.
                        moStandByLayoutViewModel.Init();
                        moStandByLayoutViewModel.ResolutionHeight = ResolutionHeight;
                        moStandByLayoutViewModel.ResolutionWidth = ResolutionWidth;
                        moStandByLayoutViewModel.IsLandscape = ThemeModel.IsLandscape;
                        view.DataContext = moStandByLayoutViewModel;
                        IsBusy = false;
                        moStandByLayoutViewModel.OpenView(ViewCore);
                    }
                    break;
            }
        }

        private void SaveTheme()
        {
            // A failed view validation leaves the dialog open with nothing saved.
            if (!((IThemeView)ViewCore).ValidateData()) return;

            if (ViewMode == Mode.Edit)
            {
                EditTheme();
            }
            else
            {
                SaveNewTheme();
            }
            // DialogResult is set only after the update or insert has returned. Both helpers also
            // set the wTheme window's DialogResult directly.
            DialogResult = true;
        }

        private void EditTheme()
        {
            var oManager = new ThemeManager();

            // The separate fields are joined back into the stored form: "1280" and "720" become
            // "1280x720". A null part becomes an empty string in the concatenation.
            ThemeModel.Resolution = ResolutionWidth + "x" + ResolutionHeight;

            oManager.UpdateTheme(ThemeModel);
            ((wTheme)ViewCore).DialogResult = true;
        }

        private void SaveNewTheme()
        {
            var oManager = new ThemeManager();

            ThemeModel.Resolution = ResolutionWidth + "x" + ResolutionHeight;

            // The Id returned by InsertTheme is written back to the model.
            // CheckForDuplicateThemeName can then exclude this record by Id in edit mode.
            ThemeModel.Id = oManager.InsertTheme(ThemeModel);
            ((wTheme)ViewCore).DialogResult = true;
        }

        public bool CheckForDuplicateThemeName()
        {
            ThemeManager oManager = new ThemeManager();
            // Every stored theme is reloaded on each call and kept in ThemeList, which raises a
            // change notification.
            ThemeList = oManager.SelectAllThemes();

            // When editing, the theme's own record is left out of the comparison by Id, so saving
            // without renaming is not reported as a duplicate. The result is false when any
            // other theme has the same name.
            if (ViewMode == Mode.Edit)
            {
                if (ThemeList.Where(x => x.ThemeName.ToLower().Trim() == ThemeModel.ThemeName.ToLower().Trim() && x.Id != ThemeModel.Id).Count() > 0)
                    return false;

                return true;
            }
            else
            {
                // For a new theme, the result is true only when no stored theme has the same name
                // after trimming and lowercasing, so " Summer " counts as a duplicate of "summer".
                if (ThemeList.Where(v => v.ThemeName.ToLower().Trim() == ThemeModel.ThemeName.ToLower().Trim()).Count() == 0)
                    return true;

                return false;
            }
        }
    }
}
