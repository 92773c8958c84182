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
    }
}
