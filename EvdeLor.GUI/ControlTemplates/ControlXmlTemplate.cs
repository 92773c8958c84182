/*
 * Describes one layout control for XML serialization. Only the id, type and resource name strings
 * are written to XML. Each typed template property is marked XmlIgnore, so it is skipped on save
 * and is null after a load until code assigns it.
 */
using System.Xml.Serialization;

namespace EvdeLor.GUI.ControlTemplates
{
    public class ControlXmlTemplate
    {
        public string ControlId { get; set; }
        public string ControlType { get; set; }
        public string ResourceName { get; set; }

        [XmlIgnore]
        public ImageTemplate ImageTemplate { get; set; }

        [XmlIgnore]
        public AdvertisementTemplate AdvertisementTemplate { get; set; }


        [XmlIgnore]
        public OrdercontentTemplate OrdercontentTemplate { get; set; }

        [XmlIgnore]
        public PrePaymentTemplate PrePaymentTemplate { get; set; }


        [XmlIgnore]
        public SubTotalTemplate SubTotalTemplate { get; set; }

        [XmlIgnore]
        public TotalDiscountTemplate TotalDiscountTemplate { get; set; }

        [XmlIgnore]
        public SurChargeTemplate SurChargeTemplate { get; set; }

        [XmlIgnore]
        public TotalTemplate TotalTemplate { get; set; }

        [XmlIgnore]
        public TextBoxTemplate TextBoxTemplate { get; set; }    
    }
}
