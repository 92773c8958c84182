/*
 * Holds one control entry deserialized from a layout's control XML.
 */
namespace EvdeLor.Sync
{
    public class ControlXmlTemplate
    {
        public string ControlId { get; set; }
        public string ControlType { get; set; }
        public string ResourceName { get; set; }
    }
}
