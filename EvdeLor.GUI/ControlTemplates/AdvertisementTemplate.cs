/*
 * Raises PropertyChanged for a given property name so bindings to this advertisement template can
 * refresh. When no handler is subscribed, the call does nothing.
 */
using System.ComponentModel;
using System.Xml.Serialization;
namespace EvdeLor.GUI.ControlTemplates
{
    public class AdvertisementTemplate : PropertyGridBaseClass, INotifyPropertyChanged
    {
        public void OnTemplatePropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
