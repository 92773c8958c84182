/*
 * Entity for one advertisement, with optional links to its ad type and stored resource, plus audit
 * fields.
 */
namespace EvdeLor.DAL.Objects
{
    using System;
    
    public partial class Advertise
    {
        public int Id { get; set; }
        public string AdvertiseName { get; set; }
        public string MediaType { get; set; }
        public Nullable<decimal> VisibilityDuration { get; set; }
        public Nullable<int> ResourceId { get; set; }
        /// <summary>
        /// SelectBannerAdTypeName keeps values 1 or 3, and SelectStandByAdTypeName keeps 2 or 3.
        /// </summary>
        public Nullable<int> AdTypeId { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        /// <summary>
        /// Nullable: the handler queries test IsActive == true, so a null value is treated like
        /// false.
        /// </summary>
        public Nullable<bool> IsActive { get; set; }
    
        public virtual AdType AdType { get; set; }
        public virtual Resource Resource { get; set; }
    }
}
