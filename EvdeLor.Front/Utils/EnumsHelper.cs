/*
 * Maps the four resource types between enum values and localized display names, in both
 * directions, for lists and lookups in the UI.
 */
using EvdeLor.Front.Properties;
using System.Collections.Generic;

namespace EvdeLor.Front.Utils
{
    public class EnumsHelper
    {
        /// <summary>
        /// Read from the resources once, when the class is first used, so these keep the culture
        /// active at that moment.
        /// </summary>
        public static string IMAGE = Resources.TextImage;
        public static string VIDEO = Resources.TextVideo;
        public static string TEXTBOX = Resources.TextTextBox;
        public static string WEB_BROWSER = Resources.TextWebBrowser;

        public enum ResourceTypesEnum
        {
            IMAGE,
            VIDEO,
            TEXTBOX,
            WEB_BROWSER
        }

        /// <summary>
        /// Any value outside the four named members falls back to the image text.
        /// </summary>
        public static string getResourceTypesEnumToString(ResourceTypesEnum pResourceTypesEnum)
        {
            switch (pResourceTypesEnum)
            {
                case ResourceTypesEnum.IMAGE:
                    return IMAGE;
                case ResourceTypesEnum.VIDEO:
                    return VIDEO;
                case ResourceTypesEnum.TEXTBOX:
                    return TEXTBOX;
                case ResourceTypesEnum.WEB_BROWSER:
                    return WEB_BROWSER;
                default:
                    return IMAGE;
            }
        }
        /// <summary>
        /// The order matches the enum declaration, so an item's index equals its enum value.
        /// </summary>
        public static List<string> GetResourceTypesEnumToString()
        {
            return new List<string>() {
                getResourceTypesEnumToString(ResourceTypesEnum.IMAGE),
                getResourceTypesEnumToString(ResourceTypesEnum.VIDEO),
                getResourceTypesEnumToString(ResourceTypesEnum.TEXTBOX),
                getResourceTypesEnumToString(ResourceTypesEnum.WEB_BROWSER)
            };
        }

        /// <summary>
        /// Compares against the resources at call time, not the cached fields; any unmatched
        /// string, null included, yields WEB_BROWSER, e.g. "foo" gives WEB_BROWSER.
        /// </summary>
        public static ResourceTypesEnum getResourceTypesStringToEnum(string pResourceType)
        {
            if (pResourceType == Resources.TextImage)
                return ResourceTypesEnum.IMAGE;
            if (pResourceType == Resources.TextVideo)
                return ResourceTypesEnum.VIDEO;
            if (pResourceType == Resources.TextTextBox)
                return ResourceTypesEnum.TEXTBOX;
            return ResourceTypesEnum.WEB_BROWSER;
        }
    }
}
