/*
 * Entity for a stored file: its binary content, type and extension, and the advertisements that
 * use it.
 */
namespace EvdeLor.DAL.Objects
{
    using System;
    using System.Collections.Generic;
    
    public partial class Resource
    {
        public Resource()
        {
            // Starts empty so that Advertises is never null on a new Resource.
            this.Advertises = new HashSet<Advertise>();
        }
    
        public int Id { get; set; }
        public string ResourceName { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Raw file bytes, loaded with the entity like any other scalar property.
        /// </summary>
        public byte[] Resource1 { get; set; }
        public string Extension { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }
    
        public virtual ICollection<Advertise> Advertises { get; set; }
    }
}
