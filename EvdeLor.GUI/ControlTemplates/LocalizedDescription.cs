/*
 * A Description attribute whose text is looked up in the Resource table by the stored key every
 * time Description is read.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System.ComponentModel;
    using System.Resources;
    using System.Text;
    using EvdeLor.GUI.Properties;

    public class LocalizedDescription : DescriptionAttribute
    {
        private readonly string resourceName;

        public LocalizedDescription(string resourceName)
        {
            this.resourceName = resourceName;
        }



        public override string Description
        {
            get
            {
                // A new ResourceManager is built on each read, and the current UI culture selects
                // the text. An unknown key returns null.
                ResourceManager resmgr = new ResourceManager(typeof(Resource));
                return resmgr.GetString(resourceName);
            }
        }
    }
}
