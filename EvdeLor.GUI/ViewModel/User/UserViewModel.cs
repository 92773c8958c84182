/*
 * Backs the add/edit user dialog. SaveUser validates the view, then branches on ViewMode. Both
 * branches take the password from the view through HarvestPassword, write the user through
 * UserManager and execute CloseCommand. SaveUser then sets DialogResult, which the caller reads to
 * merge the result. CheckForDuplicateUsername reloads all users and compares trimmed, lowercased
 * usernames, ignoring the user's own Id in Edit mode.
 */
using System.Windows.Controls;
using System.Waf.Presentation;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.View.Base;
using System.Waf.Applications;

using System.Data;
using System;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Managers;
using EvdeLor.GUI.ViewModel.Base;
using EvdeLor.GUI.Properties;
using System.Collections.Generic;
using System.Linq;

namespace EvdeLor.GUI.ViewModel.User
{
    public class UserViewModel : Base.ViewModel
    {
        #region Constructor

        public UserViewModel(IChildDialogView view)
            : base(view)
        {
            MessageService = new System.Waf.Presentation.Services.MessageService();
        }
        #endregion
        
        #region Variable

        private UserModel _userModel;
        private DelegateCommand _saveNewUserCommand;
        /// <summary>
        /// Filled only by CheckForDuplicateUsername, with a fresh list on each call.
        /// </summary>
        private List<UserModel> _oUserList;
        private string _formTitle;
        #endregion

        #region Properties

        #region UserModel Property
        public UserModel UserModel
        {
            get { return _userModel; }
            set
            {
                _userModel = value; RaisePropertyChanged("UserModel");
            }
        }
        #endregion

        #region SaveNewUserCommand Property
        public DelegateCommand SaveNewUserCommand
        {
            get { return _saveNewUserCommand; }
            set { _saveNewUserCommand = value; RaisePropertyChanged("SaveNewUserCommand"); }
        }
        #endregion

        #region UserList Property
        public List<UserModel> UserList
        {
            get { return _oUserList; }
            set
            {

                _oUserList = value;
                RaisePropertyChanged("UserList");
            }
        }
        #endregion

        /// <summary>
        /// A subscriber writes the password field's contents into
        /// HarvestPasswordEventArgs.Password. Without one, neither save branch writes anything.
        /// </summary>
        public event EventHandler<HarvestPasswordEventArgs> HarvestPassword;

        #region FormTitle Property
        public string FormTitle
        {
            get
            {
                return _formTitle;
            }
            set
            {
                _formTitle = value;
                RaisePropertyChanged("FormTitle");
            }
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Must run before the view binds to SaveNewUserCommand.
        /// </summary>
        public void Init()
        {

            SaveNewUserCommand = new DelegateCommand(SaveUser);
        }

        private void SaveUser()
        {
            if (!ViewCore.ValidateData()) return;

            if (ViewMode == Mode.Edit)
                EditUser();
            else
                SaveNewUser();


            // Set after the chosen branch returns; LoadUserWindow checks it to decide whether to
            // merge UserModel into its list.
            DialogResult = true;
        }

        private void EditUser()
        {
            UserManager oUserManager = new UserManager();
            {
                // Returns before updating or closing when no handler is attached.
                if (HarvestPassword == null) return;
                HarvestPasswordEventArgs args = new HarvestPasswordEventArgs();
                HarvestPassword(this, args);
                
                // The harvested value replaces the password on every edit, so UpdateUsers receives
                // whatever the password field holds.
                UserModel.Password = args.Password;
            }
            
            oUserManager.UpdateUsers(UserModel);

            CloseCommand.Execute(null);
        }
        private void SaveNewUser()
        {
           if (HarvestPassword == null) return;
            {
                HarvestPasswordEventArgs args = new HarvestPasswordEventArgs();
                HarvestPassword(this, args);
                
                UserModel.Password = args.Password;
            }

            UserManager oUserManager = new UserManager();
            // The Id returned by InsertUsers is stored on the model so later Id matching in the
            // list and in edits finds this user.
            UserModel.Id = oUserManager.InsertUsers(UserModel);

            CloseCommand.Execute(null);
        }

        /// <summary>
        /// Returns true when the username is free. In Edit, user Id 5 renamed "Ann" passes against
        /// a stored Id 5 "ann " because its own row is skipped. In Add, "ANN" fails against a
        /// stored "ann".
        /// </summary>
        public bool CheckForDuplicateUsername()
        {
            
            UserManager oUserManager = new UserManager();
            UserList = oUserManager.SelectAllUsers();

            if (ViewMode == Mode.Edit)
            {
                if (UserList.Where(x => x.Username.ToLower().Trim() == UserModel.Username.ToLower().Trim() && x.Id != UserModel.Id).Count() > 0)
                
                    return false;

                return true;
            }
            else
            {
                if (UserList.Where(v => v.Username.ToLower().Trim() == UserModel.Username.ToLower().Trim()).Count() == 0)
                    return true;
                
                return false;

            }
        }

        #endregion
    }
    /// <summary>
    /// Carries the password from the HarvestPassword subscriber back to UserViewModel through its
    /// public field.
    /// </summary>
    public class HarvestPasswordEventArgs : EventArgs
    {
        public string Password;
    }
}
