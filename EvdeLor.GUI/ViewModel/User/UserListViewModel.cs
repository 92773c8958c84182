/*
 * Backs the user list screen. Init sets IsBusy and loads all users on a thread-pool thread through
 * a delegate's BeginInvoke; CallBackUserList ends that call and clears IsBusy. Search filters
 * clones of UserList and hands them to the view without changing UserList. Add and Edit open a
 * UserViewModel dialog on a clone, then merge the saved result back into UserList. Delete removes
 * the user through UserManager and from the list. ViewCore must implement IUserListView, since
 * every grid refresh casts to it.
 */
using System.Windows.Controls;
using System.Waf.Presentation;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.View.Base;
using System.Waf.Applications;

using System;
using CommonUtility.Logging;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Managers;
using System.Collections.Generic;
using System.Linq;
namespace EvdeLor.GUI.ViewModel.User
{
    public class UserListViewModel : Base.ViewModel
    {
        private static readonly ILog Log = RestoLogManager.GetLogger<UserListViewModel>();

        #region Constructor

        public UserListViewModel(IChildDialogView view)
            : base(view)
        {
            MessageService = new System.Waf.Presentation.Services.MessageService();
        }
        #endregion


        #region Variables
        private List<UserModel> _oUserList;
        private UserModel _selectedUser;
        private DelegateCommand _editUserCommand;
        private DelegateCommand _loadNewUserCommand;

        private DelegateCommand _deleteUserCommand;
        /// <summary>
        /// Starts as an empty string so the SearchTerms getter can call Trim before any text is
        /// entered.
        /// </summary>
        private string _searchTerms = "";
        private DelegateCommand _searchCommand;
        /// <summary>
        /// True from Init until CallBackUserList runs.
        /// </summary>
        private bool _isBusy = false;
        #endregion

        #region Properties

        public UserModel SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                _selectedUser = value; RaisePropertyChanged("SelectedUser");

            }
        }
        public DelegateCommand EditUserCommand
        {
            get { return _editUserCommand; }
            set { _editUserCommand = value; RaisePropertyChanged("EditUserCommand"); }
        }
        public DelegateCommand DeleteUserCommand
        {
            get { return _deleteUserCommand; }
            set { _deleteUserCommand = value; RaisePropertyChanged("DeleteUserCommand"); }
        }


        public List<UserModel> UserList
        {
            get { return _oUserList; }
            set
            {

                _oUserList = value;
                RaisePropertyChanged("UserList");
            }
        }


        public DelegateCommand LoadNewUserCommand
        {
            get
            {
                return _loadNewUserCommand;
            }
            set
            {
                _loadNewUserCommand = value;
                RaisePropertyChanged("LoadNewUserCommand");
            }
        }


        #region UserList Busy
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value; RaisePropertyChanged("IsBusy");
            }
        }
        #endregion

        /// <summary>
        /// Gets or set the condition to search.
        /// </summary>
        public string SearchTerms
        {
            // The getter trims while the setter stores the raw text, so "  ann " reads back as
            // "ann".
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
            set { _searchCommand = value; RaisePropertyChanged("SearchCommand"); }
        }

        #endregion

        #region Methods
        public void Init()
        {
            // IsBusy is raised before the load starts so the view can show it at once. The
            // delegate is passed as the async state so the callback can call EndInvoke on the same
            // instance.
            IsBusy = true;
            delFillUserList oFillUsers = new delFillUserList(FillUsers);
            oFillUsers.BeginInvoke(new AsyncCallback(CallBackUserList), oFillUsers);
            

            // The commands are created after the load is started, and the load may finish before
            // or after these lines run.
            LoadNewUserCommand = new DelegateCommand(LoadNewUser);
            EditUserCommand = new DelegateCommand(EditUser);
            DeleteUserCommand = new DelegateCommand(DeleteUser);


            SearchCommand = new DelegateCommand(Search);
        }


        private void Search()
        {
            if (UserList == null) return;
            // Each user is cloned, so the grid receives objects separate from those held in
            // UserList, and UserList itself stays unfiltered.
            var oCopyUserList = UserList.ConvertAll<UserModel>(x => (UserModel)x.Clone());
            // Blank terms return every user. Otherwise a user is kept when the lowercased terms
            // appear anywhere in FirstName, LastName or EmailAddress, so "ann" matches "Joanna".
            var oSearchedUserList = SearchTerms.Trim() == "" ? oCopyUserList : oCopyUserList.FindAll(v => (v.FirstName.ToLower().Contains(SearchTerms.ToLower()) || v.LastName.ToLower().Contains(SearchTerms.ToLower())
                        || v.EmailAddress.ToLower().Contains(SearchTerms.ToLower()))).ToList<UserModel>();

            ((IUserListView)ViewCore).RefreshGrid(oSearchedUserList);
        }

        /// <summary>
        /// Does nothing without a selection. After the user confirms, the entry in UserList with
        /// the same Id is deleted in storage first, then removed from the list, and the grid is
        /// refreshed from the list.
        /// </summary>
        private void DeleteUser()
        {
            if (SelectedUser == null) return;
            UserManager oUserManager = new UserManager();
            IUserListView oView = (IUserListView)ViewCore;
            if (MessageService.ShowYesNoQuestion(ViewCore, Properties.Resource.DeleteUserConfirmation))
            {

                // Matched by Id rather than by reference, because SelectedUser can be a clone
                // produced by Search.
                UserModel oUser = UserList.Find(v => v.Id == SelectedUser.Id);

                oUserManager.DeleteUsers(oUser.Id);

                UserList.Remove(oUser);

                oView.RefreshGrid(UserList);

            }

        }
        private void EditUser()
        {
            LoadUserWindow(Mode.Edit);
        }

        /// <summary>
        /// Runs on the worker thread started in Init. It replaces UserList with a fresh list from
        /// UserManager and raises the change notification a second time after the setter's.
        /// </summary>
        public void FillUsers()
        {
            ViewCore.ValidateData();
            UserManager oUserManager = new UserManager();
            UserList = oUserManager.SelectAllUsers();
            RaisePropertyChanged("UserList");


        }

        /// <summary>
        /// Signature used for the BeginInvoke/EndInvoke pair in Init and CallBackUserList.
        /// </summary>
        private delegate void delFillUserList();

        public void CallBackUserList(IAsyncResult ar)
        {
            // Runs on the worker thread: a failed load is logged here.
            try
            {
                ((delFillUserList)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            // Cleared whether or not the load succeeded, so a failed load leaves an empty,
            // non-busy screen.
            IsBusy = false;
            RaisePropertyChanged("IsBusy");
        }

        public void LoadNewUser()
        {
            LoadUserWindow(Mode.Add);
        }

        /// <summary>
        /// Edit mode needs a selected user and returns before opening anything without one. The
        /// dialog always receives a clone, so closing it without saving leaves UserList untouched.
        /// </summary>
        public void LoadUserWindow(Mode pMode)
        {

            IChildDialogView oUserWindow = new Forms.wUser();
            ViewModel.User.UserViewModel moUser = new ViewModel.User.UserViewModel(oUserWindow);

            moUser.ViewMode = pMode;
            UserModel moUserModel;
            if (pMode == Mode.Edit)
            {
                if (SelectedUser == null) return;
                moUserModel = SelectedUser;
                moUser.FormTitle = Properties.Resource.FormEditUser;

            }
            else
            {
                moUserModel = new UserModel();
                moUser.FormTitle = Properties.Resource.FormAddUser;
            }

            // Init runs before UserModel is assigned so the save command exists when the view
            // binds.
            moUser.Init();
            moUser.UserModel = (UserModel)moUserModel.Clone();
            oUserWindow.DataContext = moUser;

            moUser.OpenView(ViewCore);
            // DialogResult is read as soon as OpenView returns. If the initial load has not filled
            // UserList yet, the change is not merged into it.
            if (moUser.DialogResult && UserList != null)
            {
                IUserListView oView = (IUserListView)ViewCore;

                // For Add, moUser.UserModel already carries the Id returned by InsertUsers.
                if (pMode == Mode.Add)
                    UserList.Add(moUser.UserModel);
                else
                {
                    // For Edit, the saved clone replaces the old entry at that entry's index, so
                    // the grid keeps the same order.
                    UserModel oOldUser = UserList.Find(v => v.Id == moUser.UserModel.Id);
                    UserList[UserList.IndexOf(oOldUser)] = moUser.UserModel;

                }
                oView.RefreshGrid(UserList);
            }
        }




        #endregion
    }
}
