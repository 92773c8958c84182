/*
 * A Category attribute whose category text is read from the project's Resource table, using the
 * key passed to the constructor.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System;
    using System.Text;
    using System.ComponentModel;
    using System.Resources;
    using EvdeLor.GUI.Properties;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        private readonly string resourceName;

        public LocalizedCategoryAttribute(string resourceName)
        {
            this.resourceName = resourceName;
        }
        protected override string GetLocalizedString(string value)
        {
            // The base result is discarded. The text comes only from resourceName, so a key
            // missing from the table yields null.
            base.GetLocalizedString(value);
            ResourceManager resmgr = new ResourceManager(typeof(Resource));
            return resmgr.GetString(resourceName);
        }
    }
}
