/*
 * Layout that pairs layout XML with control XML, identified by id.
 */
namespace EvdeLor.BAL.Model
{
    public class LayoutModel
    {
        public int Id { get; set; }
        public string LayoutXml { get; set; }

        public string ControlXml { get; set; }
    }
}
