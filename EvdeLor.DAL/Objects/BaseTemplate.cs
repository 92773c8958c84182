/*
 * Entity pairing a template name with its XML, fetched by name.
 */
namespace EvdeLor.DAL.Objects
{
    public partial class BaseTemplate
    {
        public int Id { get; set; }
        public string BaseTemplateName { get; set; }
        public string BaseTemplateXml { get; set; }
    }
}
