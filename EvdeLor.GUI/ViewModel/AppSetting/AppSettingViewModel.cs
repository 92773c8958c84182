/*
 * Loads the application settings and the language list through AppSettingsManager, shows them in a
 * dialog and writes them back when the update command runs. Init must run first: it fills
 * LanguageList before GetValuesForAppSettings looks up the stored language in it, and only then
 * creates the command. On update, the view validates its input, a HarvestPassword subscriber
 * supplies the SMTP password, and the model is saved with the chosen language. A language change
 * made after the first selection marks the settings dirty, which leads to an offer to restart the
 * application before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Waf.Applications;
using System.Windows;
using EvdeLor.BAL;
using EvdeLor.BAL.Model;
using EvdeLor.DAL;
using System.Waf.Applications.Services;
using System.Waf.Presentation.Services;
using System.Windows.Forms;
using GarbeRel.CommonUtility.Helper;
using EvdeLor.BAL.Managers;
using EvdeLor.GUI.ViewModel.Base;
using EvdeLor.GUI.View.Base;
using GUIResource = EvdeLor.GUI.Properties.Resource;

namespace EvdeLor.GUI.ViewModel.AppSetting
{
    public class AppSettingViewModel : Base.ViewModel
    {
        public DelegateCommand UpdateAppSettingCommand
        {
            get
            {
                return this._updateAppSettingCommand;
            }
            set
            {
                this._updateAppSettingCommand = value;
                base.RaisePropertyChanged("UpdateAppSettingCommand");
            }
        }

        public List<string> LanguageList
        {
            get
            {
                return this._languageList;
            }
            set
            {
                this._languageList = value;
                base.RaisePropertyChanged("LanguageList");
            }
        }

        public string SelectedBackLanguage
        {
            get
            {
                return this._selectedBackLanguage;
            }
            set
            {
                // The dirty flag is set only when a non-null, non-empty value is replaced by a
                // different one. The first assignment from GetValuesForAppSettings replaces null,
                // so it does not count: null to "en" leaves the flag clear, while "en" to "de"
                // sets it.
                if (SelectedBackLanguage != null)
                {
                    if (SelectedBackLanguage != value && SelectedBackLanguage != string.Empty)
                    {
                        IsDirtyFlag = true;
                    }
                }
                this._selectedBackLanguage = value;
                base.RaisePropertyChanged("SelectedBackLanguage");
            }
        }

        public AppSettingsModel AppSettingModel
        {
            get
            {
                return this._appSettingModel;
            }
            set
            {
                this._appSettingModel = value;
                base.RaisePropertyChanged("AppSettingModel");
            }
        }

        private DelegateCommand _updateAppSettingCommand;

        private List<string> _languageList;

        private string _selectedBackLanguage;

        private AppSettingsModel _appSettingModel;

        /// <summary>
        /// Set only by the SelectedBackLanguage setter and never cleared; UpdateAppSettings reads
        /// it to decide whether to offer a restart.
        /// </summary>
        private bool IsDirtyFlag = false;

        public AppSettingViewModel(View.Base.IChildDialogView view)
            : base(view)
        {
            MessageService = new MessageService();
        }

        public void Init()
        {
            FillLanguage();
            GetValuesForAppSettings();

            UpdateAppSettingCommand = new DelegateCommand(UpdateAppSettings);
        }

        private void FillLanguage()
        {
            AppSettingsManager oAppSettingsManager = new AppSettingsManager();
            LanguageList = oAppSettingsManager.GetLanguageListFromHelper();
        }

        public void GetValuesForAppSettings()
        {
            AppSettingsManager oAppSettingsManager = new AppSettingsManager();
            AppSettingModel = oAppSettingsManager.SelectAll();
            // Equals is an exact, case-sensitive match, so a stored LANGUAGE with no identical
            // entry in the list leaves the selection null.
            SelectedBackLanguage = LanguageList.FirstOrDefault(v => v.Equals(AppSettingModel.LANGUAGE));
        }

        private void UpdateAppSettings()
        {
            // A failed validation returns here and the dialog stays open with nothing saved.
            if (!ViewCore.ValidateData())
            {
                return;
            }

            // Without a subscriber the password cannot be read, so nothing is saved and the dialog
            // stays open.
            if (HarvestPassword == null)
            {
                return;
            }

            GetPasswordEventArgs args = new GetPasswordEventArgs();
            HarvestPassword(this, args);

            // The handler fills Password synchronously during the call above; if it leaves it
            // unset, null is stored.
            AppSettingModel.SMTPPASSWORD = args.Password;

            AppSettingsManager oAppSettingsManager = new AppSettingsManager();
            // The language is copied into the model only here, just before saving.
            AppSettingModel.LANGUAGE = SelectedBackLanguage;
            oAppSettingsManager.UpdateAppSetting(AppSettingModel);

            if (IsDirtyFlag)
            {
                if (MessageService.ShowYesNoQuestion(ViewCore, GUIResource.RestartApplication))
                {
                    // Shutdown ends this WPF application, which Restart alone does not do; the
                    // single-instance key is freed first, or the new process would find it held
                    // and exit, as in the display's App.Restart.
                    System.Windows.Application.Current.Shutdown();
                    Microsoft.Shell.SingleInstance<App>.Cleanup();
                    System.Windows.Forms.Application.Restart();
                }
            }

            // Reached whether or not a restart was offered or declined.
            CloseCommand.Execute(null);
        }

        /// <summary>
        /// Raised by UpdateAppSettings to pull the password from the view; the handler writes it
        /// into the arguments.
        /// </summary>
        public event EventHandler<GetPasswordEventArgs> HarvestPassword;
    }

    public class GetPasswordEventArgs : EventArgs
    {
        public string Password;
    }
}
