/*
 * Plain settings holder for SMTP server, port, credentials and SSL use, the interface language and
 * a standby time; the port is kept as a string and the standby time as an int.
 */
namespace EvdeLor.BAL.Model
{
    public class AppSettingsModel
    {
        public string SMTPSERVER
        {
            get;
            set;
        }
        public string SMTPPORT
        {
            get;
            set;
        }
        public string SMTPUSERNAME
        {
            get;
            set;
        }
        public string SMTPPASSWORD
        {
            get;
            set;
        }
        public bool USESSL
        {
            get;
            set;
        }
        public string LANGUAGE
        {
            get;
            set;
        }
        public int STANDBYTIME
        {
            get;
            set;
        }
    }
}
