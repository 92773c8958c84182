/*
 * Defines where the customer display screen keeps its configuration and assets, as a fixed
 * relative directory under the current user's roaming application data folder. GetTempFolder gives
 * callers an empty Temp folder under that path.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using System.IO;
using System.Windows.Controls;
using System.IO.Compression;
using Ionic.Zip;

namespace EvdeLor.GUI
{
    public class BackConfiguration
    {
        #region Public fields
        public static readonly string ConfigurationDirectory = @"braratro\CustomerDisplayScreen";
        public static readonly string ConfigurationFileName = "CDS.Back.config";
        /// <summary>
        /// Static field initializers run in textual order, so ConfigurationDirectory must stay
        /// above this line. If it moved below, it would still be null here and Path.Combine would
        /// throw.
        /// </summary>
        public static readonly string AssetFolderPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ConfigurationDirectory);
        public static readonly string OfflineResourcesFolderPath = System.IO.Path.Combine(AssetFolderPath, "Resources");
        public static string THEME_FILE_NAME = @"Theme.xml";
        public static string RESOURCE_FILE_NAME = @"Resources.xml";
        public static string RESOURCE_FOLDER_NAME = "Resources";
        #endregion


        /// <summary>
        /// Any existing Temp folder is deleted recursively and then recreated, so each call
        /// discards whatever a previous caller left there. Delete throws if a file inside is in
        /// use.
        /// </summary>
        public static string GetTempFolder()
        {
            string tmpFolder = System.IO.Path.Combine(AssetFolderPath, "Temp");
            if (Directory.Exists(tmpFolder))
                Directory.Delete(tmpFolder, true);

            Directory.CreateDirectory(tmpFolder);

            return tmpFolder;
        }

    }
}
