/*
 * Entity for a layout that holds layout and control XML and relates to themes through two separate
 * navigations.
 */
namespace EvdeLor.DAL.Objects
{
    using System.Collections.Generic;
    
    public partial class Layout
    {
        public Layout()
        {
            // Both collections start empty, so neither is null on a new Layout.
            this.Themes_BannerAdId = new HashSet<Theme>();
            this.Themes_StandByAdId = new HashSet<Theme>();
        }
    
        public int Id { get; set; }
        public string LayoutXml { get; set; }
        public string ControlXml { get; set; }
    
        public virtual ICollection<Theme> Themes_BannerAdId { get; set; }
        public virtual ICollection<Theme> Themes_StandByAdId { get; set; }
    }
}
