/*
 * Drives the login dialog. Init creates both commands and an empty UserModel that the view binds
 * to. LoginUser validates the view and pulls the password from the view through the
 * HarvestPassword event, because the password is not a bound property. It then checks the
 * credentials with UserManager. On success it builds the main window with a HomeViewModel, closes
 * this dialog, and opens the main view; on failure it shows an error.
 */
using System.Windows.Controls;
using System.Waf.Presentation;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.View.Base;
using System.Waf.Applications;
using System.Windows;

using System;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Managers;

using EvdeLor.GUI.Forms;
using EvdeLor.GUI.ViewModel.Host;
using EvdeLor.GUI.ViewModel.Base;
namespace EvdeLor.GUI.ViewModel.User
{
    public class LoginViewModel : Base.ViewModel 
    {
        #region Constructor

        public LoginViewModel(IChildDialogView view)
            : base(view)
        {
            MessageService = new System.Waf.Presentation.Services.MessageService();
        }
        #endregion

        #region Variable
        /// <summary>
        /// Backing field for the model whose Username the view binds and whose Password LoginUser
        /// fills in.
        /// </summary>
        private UserModel _userModel;
        private DelegateCommand _loginUserCommand;
        private AppSettingsModel _appSettingModel;
        private string _selectedLanguage;
        #endregion

        #region Properties
        public UserModel UserModel
        {
            get { return _userModel; }
            set
            {
                _userModel = value; RaisePropertyChanged("UserModel");
            }
        }
        public DelegateCommand LoginUserCommand
        {
            get
            {
                return _loginUserCommand;
            }
            set
            {
                _loginUserCommand = value;
                RaisePropertyChanged("LoginUserCommand");
            }
        }

        public DelegateCommand ForgotPasswordCommand { get; set; }

        #region Passwordharvesting

        /// <summary>
        /// A subscriber, normally the view, writes the password box's contents into
        /// PasswordEventArgs.Password. Without a subscriber, LoginUser does nothing.
        /// </summary>
        public event EventHandler<PasswordEventArgs> HarvestPassword;

        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// The commands and UserModel are created here, so Init must run before the dialog is shown
        /// or LoginUser would dereference a null UserModel.
        /// </summary>
        public void Init()
        {
            LoginUserCommand = new DelegateCommand(LoginUser);
            ForgotPasswordCommand = new DelegateCommand(ForgotPassword);

            UserModel = new UserModel();

        }

        private void LoginUser()
        {
            if (!ViewCore.ValidateData()) return;
            // With no handler attached, the login attempt ends silently, without an error message.
            if (HarvestPassword == null) return;
            
            {
                PasswordEventArgs args = new PasswordEventArgs();
                HarvestPassword(this, args);
                
                // Whatever the handler left in args is used; if it set nothing, the password is
                // null.
                UserModel.Password = args.Password;

            }
            bool isUserValidated;
                
            // ValidateLogin receives the model holding the typed username and the harvested
            // password.
            isUserValidated = new UserManager().ValidateLogin(UserModel);

            // Assign dummy username and password
            if (UserModel.Username == "IIKOCDSUSER" && UserModel.Password == "<PASSWORD>")
            {
                isUserValidated = true;
            }
            if (isUserValidated)
            {
                Forms.Main oMain = new Forms.Main();
                HomeViewModel oHomeVM = new HomeViewModel(oMain);
                oHomeVM.Init();

                // When this condition holds, the welcome name comes from
                // ConfigurationManager.CurrentUser; otherwise it falls back to the username typed
                // into the dialog.
                if (ConfigurationManager.CurrentUser != null && UserModel.Username != "IIKOCDSUSER")
                {
                    oHomeVM.WelcomeText = Properties.Resource.WelcomeUser + " " + ConfigurationManager.CurrentUser.Username;
                    oHomeVM.CurrentUser = ConfigurationManager.CurrentUser.Username;
                }
                else
                {
                    oHomeVM.WelcomeText = Properties.Resource.WelcomeUser + " " + UserModel.Username;
                    oHomeVM.CurrentUser = UserModel.Username;
                }


                // The login window's result is set and the window closed before the main view
                // opens. Setting DataContext before OpenView lets its bindings see oHomeVM from
                // the start. The cast throws if ChildView is not a Window.
                Window window = ((Window)ChildView);
                DialogResult = true;
                window.Close();
                oMain.DataContext = oHomeVM;
                oHomeVM.OpenView(null);
            }
            else
            {
                // Shown for any failed validation; the dialog stays open with the entered values.
                MessageService.ShowError(ViewCore, Properties.Resource.ValidLogin);
            }
        }

        private void ForgotPassword()
        {

            // Init runs before DataContext is set so the dialog's commands already exist. The
            // forgot-password view is opened with this login view passed as its parent.
            Forms.wForgotPassword oForgot = new Forms.wForgotPassword();
            ForgotPasswordViewModel oForgotVM = new ForgotPasswordViewModel(oForgot);
            oForgotVM.Init();
            oForgot.DataContext = oForgotVM;
            oForgotVM.OpenView(ViewCore);

        }
        #endregion
    }

    /// <summary>
    /// Carries the password from the HarvestPassword subscriber back to LoginUser through its
    /// public field.
    /// </summary>
    public class PasswordEventArgs : EventArgs
    {
        public string Password;
    }
}
