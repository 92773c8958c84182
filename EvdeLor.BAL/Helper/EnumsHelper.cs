using System.Collections.Generic;

namespace EvdeLor.BAL.Helper
{
    /// <summary>
    /// Class for Enums Helper  
    /// </summary>
    public class EnumsHelper
    {
        /// <summary>
        /// Setting names returned by getAppSettingsEnumToString for the AppSettingsEnum member of
        /// the same name.
        /// </summary>
        public static string SMTP_SERVER = "SMTPSERVER";

        public static string SMTP_PORT = "SMTPPORT";

        public static string SMTP_USERNAME = "SMTPUSERNAME";

        public static string SMTP_PASSWORD = "SMTPPASSWORD";

        public static string USE_SSL = "USESSL";

        public static string STANDBYTIME = "STANDBYTIME";

        /// <summary>
        /// this is to show ENGLISH as language
        /// </summary>
        public static string ENGLISH = "English";


        /// <summary>
        /// this is to show RUSSIAN as language
        /// </summary>
        public static string RUSSIAN = "Russian";

        /// <summary>
        /// this is to get enum to string for application settings
        /// </summary>
        public enum AppSettingsEnum { SMTP_SERVER, SMTP_PORT, SMTP_USERNAME, SMTP_PASSWORD, USE_SSL, STANDBYTIME };

         /// <summary>
        /// This Enum is used to store the list of language
        /// </summary>
        public enum LanguageEnum { ENGLISH, RUSSIAN };

        /// <summary>
        /// This method is to get app settings on enum string
        /// </summary>
        /// <param name="pAppSettingsEnum"></param>
        /// <returns>a string value.</returns>
        public static string getAppSettingsEnumToString(AppSettingsEnum pAppSettingsEnum)
        {
            // A new AppSettingsEnum member needs its own case here; without one it falls to
            // default and maps to SMTP_SERVER.
            switch (pAppSettingsEnum)
            {
                case AppSettingsEnum.SMTP_SERVER:
                    return SMTP_SERVER;

                case AppSettingsEnum.SMTP_PORT:
                    return SMTP_PORT;

                case AppSettingsEnum.SMTP_USERNAME:
                    return SMTP_USERNAME;

                case AppSettingsEnum.SMTP_PASSWORD:
                    return SMTP_PASSWORD;

                case AppSettingsEnum.USE_SSL:
                    return USE_SSL;
                case AppSettingsEnum.STANDBYTIME:
                    return STANDBYTIME;

                // Any value outside the enum, e.g. (AppSettingsEnum)99, also resolves to
                // SMTP_SERVER.
                default:
                    return SMTP_SERVER;
            }
        }
        /// <summary>
        /// method to get language enum to string
        /// </summary>
        /// <param name="pLanguageEnum"></param>
        public static string getLanguageEnumToString(LanguageEnum pLanguageEnum)
        {
            // Values outside LanguageEnum fall back to English.
            switch (pLanguageEnum)
            {
                case LanguageEnum.ENGLISH:
                    return ENGLISH;
                case LanguageEnum.RUSSIAN:
                    return RUSSIAN;
                default:
                    return ENGLISH;
            }
            
        }
        /// <summary>
        /// method to get language
        /// </summary>
        public static List<string> GetLanguageEnumToString()
        {
             // List order follows LanguageEnum: English first, then Russian; a new language must
             // be added here as well as to the enum and the switch.
             return new List<string>  { getLanguageEnumToString(EnumsHelper.LanguageEnum.ENGLISH), getLanguageEnumToString(EnumsHelper.LanguageEnum.RUSSIAN) };
             
        }
    }
}
