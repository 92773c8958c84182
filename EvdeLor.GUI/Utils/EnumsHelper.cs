/*
 * Converts between the ResourceTypesEnum values, whose names are what gets stored on an advert,
 * and the localized display texts from the resource file. getResourceTypesEnumToString maps a
 * value to its text, GetResourceTypesEnumToString lists all texts for a picker, and
 * getResourceTypesStringToEnum turns a text back into a value.
 */
using System.Collections.Generic;
using EvdeLor.GUI.Properties;

namespace EvdeLor.GUI.Utils
{
    public class EnumsHelper
    {

        /// <summary>
        /// These four fields are read from the resource class once, when EnumsHelper is first used.
        /// </summary>
        public static string IMAGE = EvdeLor.GUI.Properties.Resource.TextImage;
        public static string VIDEO = EvdeLor.GUI.Properties.Resource.TextVideo;
        public static string TEXTBOX = EvdeLor.GUI.Properties.Resource.TextTextBox;
        public static string WEB_BROWSER = EvdeLor.GUI.Properties.Resource.TextWebBrowser;
        public enum ResourceTypesEnum
        {
            IMAGE,
            VIDEO,
            TEXTBOX,
            WEB_BROWSER,
        }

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
                // Any value outside the four named members falls back to the image text.
                default:
                    return IMAGE;
            }
        }

        /// <summary>
        /// This order is the order the picker shows, so index 0 is the image text.
        /// </summary>
        public static List<string> GetResourceTypesEnumToString()
        {
            return new List<string> {
                getResourceTypesEnumToString(ResourceTypesEnum.IMAGE),
                getResourceTypesEnumToString(ResourceTypesEnum.VIDEO),
                getResourceTypesEnumToString(ResourceTypesEnum.TEXTBOX),
                getResourceTypesEnumToString(ResourceTypesEnum.WEB_BROWSER)};
        }

        /// <summary>
        /// Compares against the resource texts, not the enum names; a string matching none of the
        /// first three yields WEB_BROWSER, as does an enum name such as "VIDEO" that differs from
        /// its text, or null.
        /// </summary>
        public static ResourceTypesEnum getResourceTypesStringToEnum(string pResourceType)
        {
            if (pResourceType == EvdeLor.GUI.Properties.Resource.TextImage)
            {
                return ResourceTypesEnum.IMAGE;
            }
            else if (pResourceType == EvdeLor.GUI.Properties.Resource.TextVideo)
            {
                return ResourceTypesEnum.VIDEO;
            }
            else if (pResourceType == EvdeLor.GUI.Properties.Resource.TextTextBox)
            {
                return ResourceTypesEnum.TEXTBOX;
            }
            else
            {
                return ResourceTypesEnum.WEB_BROWSER;
            }
        }

    }
}
