/*
 * Backs the add/edit dialog for a single device. Init loads the theme names and, in edit mode,
 * splits the model's resolution into width and height and picks its theme. SaveDevice validates
 * through the view, joins those fields back into the model, and updates or inserts it through a
 * DeviceManager held by the instance, then sets DialogResult to true. The caller sets ViewMode and
 * DeviceModel before Init and reads DeviceModel and DialogResult after the dialog closes.
 * CheckForDuplicateDevices compares the model's name against every stored device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;
using EvdeLor.GUI.View.Device;
using EvdeLor.GUI.ViewModel.Base;

using System.Waf.Presentation;
using System.Waf.Applications;

namespace EvdeLor.GUI.ViewModel.Device
{
    public class DeviceViewModel : Base.ViewModel
    {

        private DeviceModel _deviceModel;
        public DeviceModel DeviceModel
        {
            get
            {
                return _deviceModel;
            }
            set
            {
                _deviceModel = value;
                RaisePropertyChanged("DeviceModel");
            }
        }
        private DelegateCommand _saveDeviceCommand;
        public DelegateCommand SaveDeviceCommand
        {
            get
            {
                return _saveDeviceCommand;
            }
            set
            {
                _saveDeviceCommand = value;
                RaisePropertyChanged("SaveDeviceCommand");
            }
        }
        /// <summary>
        /// One manager shared by saving and the duplicate check.
        /// </summary>
        DeviceManager oDeviceManager = new DeviceManager();
        private List<DeviceModel> _oDeviceList;
        public List<DeviceModel> DeviceList
        {
            get
            {
                return _oDeviceList;
            }
            set
            {
                _oDeviceList = value;
                RaisePropertyChanged("DeviceList");
            }
        }
        private string _formTitle;
        public string FormTitle
        {
            get { return _formTitle; }
            set
            {
                _formTitle = value;
                RaisePropertyChanged("FormTitle");
            }
        }
        /// <summary>
        /// Width and height are edited as separate strings and only joined into
        /// DeviceModel.Resolution on save.
        /// </summary>
        private string _resolutionWidth;
        public string ResolutionWidth
        {
            get { return _resolutionWidth; }
            set
            {
                _resolutionWidth = value;
                RaisePropertyChanged("ResolutionWidth");
            }
        }

        private string _resolutionHeight;
        public string ResolutionHeight
        {
            get { return _resolutionHeight; }
            set
            {
                _resolutionHeight = value;
                RaisePropertyChanged("ResolutionHeight");
            }
        }
        private Dictionary<int, string> _themeNameList;
        /// <summary>
        /// Dictionary<ThemeId,ThemeName>
        /// </summary>
        public Dictionary<int, string> ThemeNameList
        {
            get
            {
                return _themeNameList;
            }
            set
            {
                _themeNameList = value;
                RaisePropertyChanged("ThemeNameList");
            }
        }
        /// <summary>
        /// Holds the chosen ThemeId/name pair; its Key is what gets saved as the device's ThemeId.
        /// </summary>
        private KeyValuePair<int, string> _selectedThemeName;
        public KeyValuePair<int, string> SelectedThemeName
        {
            get
            {
                return _selectedThemeName;
            }
            set
            {
                _selectedThemeName = value;
                RaisePropertyChanged("SelectedThemeName");
            }
        }
        public DeviceViewModel(IChildDialogView view)
            : base(view)
        {
            this.MessageService = new System.Waf.Presentation.Services.MessageService();
        }
        
        /// <summary>
        /// Needs ViewMode and DeviceModel set first; the theme list must be filled before the edit
        /// branch looks up the selected theme in it.
        /// </summary>
        public void Init()
        {
        
            FillThemeNameList();
            SaveDeviceCommand = new DelegateCommand(SaveDevice);
            if (ViewMode == Base.ViewModel.Mode.Edit)
            {
                // A resolution of "1920x1080" gives width "1920" and height "1080".
                string[] oResolution = DeviceModel.Resolution.Split('x');
                ResolutionWidth = oResolution[0];
                ResolutionHeight = oResolution[1];
                // If no theme has the device's ThemeId, FirstOrDefault yields the default pair,
                // with Key 0 and a null name.
                SelectedThemeName = ThemeNameList.FirstOrDefault(v => v.Key == DeviceModel.ThemeId);
            }
        }
        void SaveDevice()
        {
            // Nothing is saved and DialogResult is not set to true when the view reports invalid
            // data.
            if (((IDeviceView)this.ViewCore).ValidateData() == false)
            {
                return;
            }
            if (ViewMode == Base.ViewModel.Mode.Edit)
            {
                EditDevice();
            }
            else
            {
                SaveNewDevice();
            }
            // Set after the save so the list window knows to update its own list from DeviceModel.
            DialogResult = true;
        }
        void EditDevice()
        {
            // Width "1920" and height "1080" become "1920x1080", the same form Init splits.
            DeviceModel.Resolution = ResolutionWidth + "x" + ResolutionHeight;
            DeviceModel.ThemeId = SelectedThemeName.Key;
            oDeviceManager.UpdateDevice(DeviceModel);
            this.CloseCommand.Execute(null);
        }
        void SaveNewDevice()
        {
            DeviceModel.Resolution = ResolutionWidth + "x" + ResolutionHeight;
            DeviceModel.ThemeId = SelectedThemeName.Key;
            // The returned Id is stored on the model so the list window can later find and replace
            // this entry by Id.
            DeviceModel.Id = oDeviceManager.InsertDevices(DeviceModel);    //insert tabled device details             
            this.CloseCommand.Execute(null);
        }
        public void FillThemeNameList()
        {
            ThemeManager oThemeManager = new ThemeManager();
            ThemeNameList = oThemeManager.SelectThemeName();
        }

        /// <summary>
        /// Returns true when the name is free. Names are compared lowercased and trimmed, so "
        /// Lobby" and "lobby" clash; the device list is reloaded from the database on each call.
        /// </summary>
        public bool CheckForDuplicateDevices()
        {
            DeviceList = oDeviceManager.SelectAllDevices();
            if (ViewMode == Base.ViewModel.Mode.Edit)
            {
                // Any other device with the name counts as a duplicate here.
                if (DeviceList.Where(x => x.DeviceName.ToLower().Trim() == DeviceModel.DeviceName.ToLower().Trim() && (x.Id != DeviceModel.Id)).Count() > 0)
                {
                    return false;
                }
                return true;
            }
            else
            {
                // In add mode any stored device with the name is a clash, since the new device has
                // not been inserted yet.
                if (DeviceList.Where(v => v.DeviceName.ToLower().Trim() == DeviceModel.DeviceName.ToLower().Trim()).Count() == 0)
                {
                    return true;
                }
                return false;
            }

        }
    }
}
