/*
 * Advertisement record that AdvertiseManager's converters mirror field for field, plus AdType and
 * Resource objects that the converters do not fill.
 */
using System;
using System.Data.Entity;
namespace EvdeLor.BAL.Model
{
    public class AdvertiseModel : ICloneable
    {
        public AdvertiseModel()
        {
            // New instances default to a visibility duration of 30 and to active.
            VisibilityDuration = 30;
            IsActive = true;
        }
        public int Id { get; set; }
        public string AdvertiseName { get; set; }
        public string MediaType { get; set; }
        public Nullable<decimal> VisibilityDuration { get; set; }
        public Nullable<int> ResourceId { get; set; }
        public Nullable<int> AdTypeId { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }

        public virtual AdTypeModel AdType { get; set; }
        public virtual ResourceModel Resource { get; set; }

        #region ICloneable Members
        /// <summary>
        /// Shallow copy: the clone shares the AdType and Resource references with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
