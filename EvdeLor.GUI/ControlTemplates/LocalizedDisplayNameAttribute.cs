/*
 * A DisplayName attribute that reads the shown property name from the Resource table by the key
 * given to the constructor, each time it is read.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System.Resources;
    using System.ComponentModel;
    using System.Text;
    using EvdeLor.GUI.Properties;

    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string resourceName;

        public LocalizedDisplayNameAttribute(string resourceName)
        {
            this.resourceName = resourceName;
        }

        public override string DisplayName
        {
            get
            {
                // The lookup runs on every read under the current UI culture, so a culture change
                // shows up without rebuilding the attribute. A missing key gives null.
                ResourceManager resmgr = new ResourceManager(typeof(Resource));
                return resmgr.GetString(resourceName);
            }
        }
    }
}
