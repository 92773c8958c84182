/*
 * Builds an HTML email from a template file and sends it over SMTP. The public SendMail loads
 * ForgotPasswordTemplate.html, fills in its placeholders, and attaches the result as an HTML
 * alternate view. It then hands the message to the private overload. That overload reads the host,
 * port, credentials and SSL flag from application settings on every call, sends the message, and
 * then disposes the client.
 */
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Reflection;
using EvdeLor.BAL.Managers;

namespace EvdeLor.BAL.Helper
{
    /// <summary>
    /// Common Class for helper methods
    /// </summary>
    public class CommonHelper
    {
        /// <summary>
        /// Send mail
        /// </summary>
        /// <param name="sRecipientMailId"> recipient mail id</param>
        /// <param name="sUserName">implement username</param>
        /// <param name="sPassword"> property of password</param>
        /// <param name="sForgotPasswordMailSubject">property of forgot password</param>
        public void SendMail(string sRecipientMailId, string sUserName, string sPassword, string sForgotPasswordMailSubject)
        {
            var msg = new MailMessage("you@yourcompany.example", sRecipientMailId);
            msg.Subject = sForgotPasswordMailSubject;
            // GetCallingAssembly returns the assembly of the code that called SendMail, so the
            // template has to sit beside that caller's binary.
            string path = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            string strData = File.ReadAllText(path + "\\ForgotPasswordTemplate.html");
            // Every occurrence of %Name% and %Password% is replaced. A null user name or password
            // removes the placeholder, because String.Replace deletes the match when the new value
            // is null.
            string replaceData = strData.Replace("%Name%", sUserName).Replace("%Password%", sPassword);

            var htmlView = new ContentType("text/html");
            AlternateView alternateView = AlternateView.CreateAlternateViewFromString(replaceData, htmlView);
            msg.AlternateViews.Add(alternateView);
            using (msg)
                SendMail(msg);
        }
        /// <summary>
        /// Method to Send Email
        /// </summary>
        /// <param name="mail"></param>
        private void SendMail(MailMessage mail)
        {
            var oSmtpClient = new SmtpClient();
            AppSettingsManager oAppSettingsManager = new AppSettingsManager();
            string host = oAppSettingsManager.GetValueFromAppSettings(EnumsHelper.AppSettingsEnum.SMTP_SERVER);
            string port = oAppSettingsManager.GetValueFromAppSettings(EnumsHelper.AppSettingsEnum.SMTP_PORT);
            string username = oAppSettingsManager.GetValueFromAppSettings(EnumsHelper.AppSettingsEnum.SMTP_USERNAME);
            string password = oAppSettingsManager.GetValueFromAppSettings(EnumsHelper.AppSettingsEnum.SMTP_PASSWORD);
            string useSsl = oAppSettingsManager.GetValueFromAppSettings(EnumsHelper.AppSettingsEnum.USE_SSL);
            oSmtpClient.Host = host;
            // int.Parse and bool.Parse throw on a missing or malformed setting, before anything is
            // sent. USESSL must read true or false in any case, so a value of 1 fails.
            oSmtpClient.Port = int.Parse(port);
            oSmtpClient.UseDefaultCredentials = false;
            oSmtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            oSmtpClient.EnableSsl = bool.Parse(useSsl);
            oSmtpClient.Credentials = new NetworkCredential(username, password);
            using (oSmtpClient)
                oSmtpClient.Send(mail);
        }
    }
}
