using System.Linq;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.Utils;
using Xunit;

namespace EvdeLor.Tests
{
    /// <summary>
    /// The back office's resource-type texts (Utils.EnumsHelper) read from the shipped
    /// Properties/Resource.resx and mapped back to the type stored in the database.
    /// </summary>
    public class GuiResourceTypeTests
    {
        [Fact]
        public void ResourceTypeTexts_ComeFromTheResourcesAndMapBackToTheirType()
        {
            var texts = EnumsHelper.GetResourceTypesEnumToString();
            Assert.Equal(new[] { Resource.TextImage, Resource.TextVideo, Resource.TextTextBox, Resource.TextWebBrowser }, texts);
            Assert.All(texts, t => Assert.False(string.IsNullOrEmpty(t)));
            Assert.Equal(4, texts.Distinct().Count());

            // What the resource window stores as the type: the enum name of the chosen text.
            Assert.Equal(new[] { "IMAGE", "VIDEO", "TEXTBOX", "WEB_BROWSER" },
                texts.Select(t => EnumsHelper.getResourceTypesStringToEnum(t).ToString()));
        }

        [Fact]
        public void ResourceTypeMapping_FallsBackToWebBrowserAndImage()
        {
            // Text matching none of the first three, including null or an enum name, is a web page.
            Assert.Equal(EnumsHelper.ResourceTypesEnum.WEB_BROWSER, EnumsHelper.getResourceTypesStringToEnum(null));
            Assert.Equal(EnumsHelper.ResourceTypesEnum.WEB_BROWSER, EnumsHelper.getResourceTypesStringToEnum("IMAGE"));
            // An unknown enum value is shown as an image.
            Assert.Equal(Resource.TextImage, EnumsHelper.getResourceTypesEnumToString((EnumsHelper.ResourceTypesEnum)42));
        }
    }
}
