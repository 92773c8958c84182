/*
 * Entity for an ad type, linked to the advertisements that use it.
 */
namespace EvdeLor.DAL.Objects
{
    using System.Collections.Generic;
    
    public partial class AdType
    {
        public AdType()
        {
            // Starts empty so that Advertises is never null on a new AdType.
            this.Advertises = new HashSet<Advertise>();
        }
    
        public int Id { get; set; }
        public string AdTypeName { get; set; }
    
        public virtual ICollection<Advertise> Advertises { get; set; }
    }
}
