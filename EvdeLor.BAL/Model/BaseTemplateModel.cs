/*
 * Named base template with an id, holding its XML as a string.
 */
using System.Xml.Serialization;

namespace EvdeLor.BAL.Model
{
    public class BaseTemplateModel
    {
        public int Id { get; set; }
        public string BaseTemplateName { get; set; }
        public string BaseTemplateXml { get; set; }
    }
}
