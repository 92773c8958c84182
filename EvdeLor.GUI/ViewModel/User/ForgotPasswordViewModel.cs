/*
 * Backs the forgot-password dialog. Init wires SendMailCommand to SendMail. SendMail validates the
 * view, looks the typed username up among all users, and passes that user's email address,
 * username and stored password to CommonHelper.SendMail. The outcome is reported through
 * MessageService, and the dialog closes only when the mail call returns without throwing.
 */
using System.Windows.Controls;
using System.Waf.Presentation;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.View.Base;
using System.Waf.Applications;
using System.Windows;
using System;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.Forms;
using EvdeLor.GUI.ViewModel.Host;
using EvdeLor.GUI.ViewModel.Base;
using EvdeLor.GUI.Properties;
using EvdeLor.BAL.Helper;
using CommonUtility.Logging;


using System.Net;
using System.Net.Mail;
namespace EvdeLor.GUI.ViewModel.User
{
    public class ForgotPasswordViewModel : Base.ViewModel
    {
        /// <summary>
        /// Shared by every catch block in SendMail.
        /// </summary>
        private static readonly ILog Log = RestoLogManager.GetLogger<ForgotPasswordViewModel>();

        #region Constructor

        public ForgotPasswordViewModel(IChildDialogView view)
            : base(view)
        {
            MessageService = new System.Waf.Presentation.Services.MessageService();
        }
        #endregion

        #region Properties
        public DelegateCommand SendMailCommand { get; set; }
        public string Username { get; set; }
        #endregion

        #region Methods
        public void Init()
        {
            // Must run before the view binds to SendMailCommand, which is null until this line.
            SendMailCommand = new DelegateCommand(SendMail);
        }
        private void SendMail()
        {
            if (ViewCore.ValidateData())
            {
                // Both sides are lowercased but only the typed name is trimmed. A typed " Admin "
                // therefore matches a stored "admin", but not a stored "admin ". Find returns the
                // first match, or null when there is none.
                UserModel oUser = new BAL.Managers.UserManager().SelectAllUsers().Find(v => v.Username.ToLower() == (Username.ToLower().Trim()));
                if (oUser == null)
                {
                    MessageService.ShowError(ViewCore, Properties.Resource.UserNotExists);
                    return;
                }

                try
                {
                    // The subject text comes from the resource file, and the user record's own
                    // password field is passed as the mail content argument.
                    new CommonHelper().SendMail(oUser.EmailAddress, oUser.Username, oUser.Password,
                        Properties.Resource.ForgotPasswordMailSubject);
                    MessageService.ShowMessage(ViewCore, Properties.Resource.MailConfirmation);
                    // Reached only when both SendMail and ShowMessage return normally, so any
                    // failure leaves the dialog open for another try.
                    this.CloseCommand.Execute(null);
                }
                catch (ApplicationException ex)
                {
                    // Every handler logs the exception and shows the same prefix followed by
                    // ex.Message. SmtpFailedRecipientsException derives from SmtpException, so its
                    // catch must stay before SmtpException's. The final Exception catch takes
                    // anything else.
                    Log.Error(ex);
                    MessageService.ShowError(ViewCore, Properties.Resource.ErrorInSendingMail + "\n" + ex.Message);
                }
                catch (WebException ex)
                {
                    Log.Error(ex);
                    MessageService.ShowError(ViewCore, Properties.Resource.ErrorInSendingMail + "\n" + ex.Message);
                }
                catch (SmtpFailedRecipientsException ex)
                {
                    Log.Error(ex);
                    MessageService.ShowError(ViewCore, Properties.Resource.ErrorInSendingMail + "\n" + ex.Message);
                }
                catch (SmtpException ex)
                {
                    Log.Error(ex);
                    MessageService.ShowError(ViewCore, Properties.Resource.ErrorInSendingMail + "\n" + ex.Message);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    MessageService.ShowError(ViewCore, Properties.Resource.ErrorInSendingMail + "\n" + ex.Message);
                }

            }


        }


        #endregion
    }
}
