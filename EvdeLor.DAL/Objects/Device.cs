/*
 * Entity for a display device, which the data handlers find mostly by MacAddress.
 */
namespace EvdeLor.DAL.Objects
{
    using System;
    
    public partial class Device
    {
        public int Id { get; set; }
        public string DeviceName { get; set; }
        /// <summary>
        /// IAmAlive, CheckIfSyncRequired and UpdateIsSyncRequiredFlagByMACAddress all look up
        /// active devices by this value.
        /// </summary>
        public string MacAddress { get; set; }
        public int TableNumber { get; set; }
        public string Resolution { get; set; }
        public Nullable<int> ThemeId { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public bool IsLandscape { get; set; }
        /// <summary>
        /// IAmAlive sets this from the database's GETDATE(), not from the local clock.
        /// </summary>
        public Nullable<System.DateTime> AliveTimeStamp { get; set; }
        /// <summary>
        /// Set on every active device that shares a MAC address, and read back by
        /// CheckIfSyncRequired.
        /// </summary>
        public bool IsSyncRequired { get; set; }
    
        public virtual Theme Theme { get; set; }
    }
}
