/*
 * Tests the front end's settings file, its resource-type labels and its quantity text formatting.
 * The constructor runs before each test, because xUnit builds a new instance per test, and points
 * the roaming configuration folder at a temporary path. The settings test first saves any existing
 * file and deletes it. It then reloads with no file, sets values on the shared instance, persists
 * them and reloads again. In finally it puts the file back as it was.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EvdeLor.BAL.Model;
using EvdeLor.Front;
using EvdeLor.Front.Utils;
using EvdeLor.Front.ViewModel.Screen;
using Xunit;

namespace EvdeLor.Tests
{
    public class FrontTests
    {
        public FrontTests()
        {
            // Under Mono the roaming AppData folder follows XDG_CONFIG_HOME: the configuration
            // goes to a temporary folder, not the user's own.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "evdelor-front-tests"));
        }

        /// <summary>
        /// Calls the private static LazyLoadConfiguration through reflection, with a null target
        /// because it is static, so each call reads the settings file again. If the method is not
        /// found, GetMethod returns null and Invoke throws.
        /// </summary>
        private static FrontConfiguration Reload()
        {
            var load = typeof(FrontConfiguration).GetMethod("LazyLoadConfiguration", BindingFlags.NonPublic | BindingFlags.Static);
            return (FrontConfiguration)load.Invoke(null, null);
        }

        [Fact]
        public void FrontConfiguration_DefaultsWithoutFileThenPersistsAndReloadsSettings()
        {
            var path = FrontConfiguration.ConfigFilePath;
            // A null here means no file existed, and finally then deletes whatever the test wrote.
            var previous = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                if (previous != null)
                    File.Delete(path);
                // With the file gone, the load is expected to fall back to "en-US" and leave
                // Settings null.
                var fresh = Reload();
                Assert.Equal("en-US", fresh.Language);
                Assert.Null(fresh.Settings);

                // The values go onto Instance and Persist takes no argument, so the reload at 54
                // shows whether Persist writes what Instance holds.
                var config = FrontConfiguration.Instance;
                config.Language = "ru-RU";
                config.BackOfficeIP = "localhost";
                config.User = "cds";
                // Nested device, theme and layout objects check that the whole tree, including the
                // markup text in LayoutXml, survives a save and load.
                config.Settings = new DeviceConfig
                {
                    Device = new DeviceModel { Id = 7, DeviceName = "Till 1", ThemeId = 3 },
                    Theme = new ThemeModel { Id = 3, Resolution = "1920x1080", BannerAdId = 11, Layout_BannerAdId = new LayoutModel { LayoutXml = "<Canvas />" } },
                    StandByTime = "60"
                };
                FrontConfiguration.Persist();

                var back = Reload();
                Assert.Equal("ru-RU", back.Language);
                Assert.Equal("localhost", back.BackOfficeIP);
                Assert.Equal("cds", back.User);
                Assert.Equal("Till 1", back.Settings.Device.DeviceName);
                Assert.Equal(3, back.Settings.Device.ThemeId);
                Assert.Equal("1920x1080", back.Settings.Theme.Resolution);
                Assert.Equal("<Canvas />", back.Settings.Theme.Layout_BannerAdId.LayoutXml);
                Assert.Equal("60", back.Settings.StandByTime);
            }
            finally
            {
                // Restores the user's own text if there was a file; otherwise it removes the file
                // this test created.
                if (previous != null)
                    File.WriteAllText(path, previous);
                else
                    File.Delete(path);
            }
        }

        [Fact]
        public void EnumsHelper_EachResourceTypeLabelMapsBackToItsType()
        {
            // Each enum value must survive label and back; two values sharing a label would map
            // back to only one of them and fail here.
            foreach (EnumsHelper.ResourceTypesEnum type in Enum.GetValues(typeof(EnumsHelper.ResourceTypesEnum)))
                Assert.Equal(type, EnumsHelper.getResourceTypesStringToEnum(EnumsHelper.getResourceTypesEnumToString(type)));
            // The four labels must be distinct, so the string-to-enum lookup has one answer for
            // each label.
            Assert.Equal(4, EnumsHelper.GetResourceTypesEnumToString().Distinct().Count());
        }

        [Fact]
        public void StringExtensions_DropsWholeDecimalsAndHidesASingleQuantity()
        {
            // Quantities come as N3 ("2.000") and N2 ("2.00") text.
            Assert.Equal("2", "2.000".ToString(true));
            // Whole values lose their decimals whether they come as N3 or N2.
            Assert.Equal("2", "2.00".ToString(true));
            // A quantity of exactly one becomes empty text rather than "1".
            Assert.Equal("", "1.00".ToString(true));
            // A value with a real fraction keeps all three decimals.
            Assert.Equal("1.500", "1.500".ToString(true));
        }
    }
}
