/*
 * Holds the front-end settings as one XML-serialised object kept in a folder under the user's
 * roaming AppData. The Lazy instance loads the file on the first read of Instance, or builds a
 * default object if the file is missing. Persist writes the current instance back to the same file
 * and creates the folder first if needed. The other path fields point to resource, offline and
 * campaign files in that same folder.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using CommonUtility.Logging;
using GarbeRel.CommonUtility.Helper;
using EvdeLor.BAL.Model;
using EvdeLor.Front.Properties;

namespace EvdeLor.Front
{
    public class FrontConfiguration
    {
        static readonly ILog Log = RestoLogManager.GetLogger<FrontConfiguration>();

        public static readonly string ConfigurationDirectory = @"braratro\CustomerDisplayScreen";
        public static readonly string ConfigurationFileName = "CDS.Front.config";
        /// <summary>
        /// Resolves to the braratro\CustomerDisplayScreen folder under the roaming application data
        /// folder of the current user.
        /// </summary>
        public static readonly string AssetFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ConfigurationDirectory);
        /// <summary>
        /// Sits under the user's roaming AppData, for example
        /// ...\AppData\Roaming\braratro\CustomerDisplayScreen\CDS.Front.config.
        /// </summary>
        public static readonly string ConfigFilePath = Path.Combine(AssetFolderPath, ConfigurationFileName);
        public static readonly string ResourceFilePath = Path.Combine(AssetFolderPath, "ResourceFront.xml");
        public static readonly string OfflineResourcesFolderPath = Path.Combine(AssetFolderPath, "Resources");
        public static readonly string CampaignFilePath = Path.Combine(AssetFolderPath, "CampaignFront.xml");


        /// <summary>
        /// Lazy's default mode runs the loader once across threads; if it throws, the exception is
        /// cached and every later read of Instance throws it again.
        /// </summary>
        static Lazy<FrontConfiguration> instance = new Lazy<FrontConfiguration>(LazyLoadConfiguration);

        public static FrontConfiguration Instance => instance.Value;

        /// <summary>
        /// With IsNullable false, a null value is left out of the XML instead of being written as a
        /// nil element.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string BackOfficeIP { get; set; }

        public DeviceConfig Settings { get; set; }

        public string Language { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        private FrontConfiguration()
        {
            // A newly created configuration starts in en-US.
            Language = "en-US";
        }
        /// <summary>
        /// Serialises Instance, which loads the configuration first if nothing has read it yet.
        /// </summary>
        public static void Persist()
        {
            var directoryPath = Path.GetDirectoryName(ConfigFilePath);

            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);

            // StreamWriter replaces any existing file rather than appending to it.
            using (var output = new StreamWriter(ConfigFilePath))
                output.SerializeObjectByXmlSerializer(Instance);
        }

        private static FrontConfiguration LazyLoadConfiguration()
        {
            Log.Info("Checking availibility of Config File ");

            // When the file is missing, defaults are returned but not written; the file only
            // appears once Persist is called.
            if (!File.Exists(ConfigFilePath))
            {
                Log.Warn("Config File not found at {0}. Creating new configuration ...", ConfigFilePath);

                return new FrontConfiguration();
            }


            Log.Info("Config File Exists. Reading Config file");

            // A malformed file makes this throw, and Lazy keeps that failure for later reads.
            return File.ReadAllText(ConfigFilePath).DeserializeObjectByXmlSerializer<FrontConfiguration>();

        }
    }
}
