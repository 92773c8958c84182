/*
 * Campaign record with scheduling dates, id strings for the device and the ads, and audit fields;
 * new instances start enabled and active.
 */
using System;
namespace EvdeLor.BAL.Model
{
    public class CampaignModel : ICloneable
    {
        public CampaignModel()
        {
            // The defaults give a 23-hour window that starts an hour out: an instance created at
            // 10:00 runs from 11:00 until 10:00 the next day.
            StartDate = DateTime.Now.AddHours(1);
            EndDate  = DateTime.Now.AddDays(1);
            IsEnabled = true;
            IsActive = true;
        }
        public int Id { get; set; }
        public string CampaignName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string DeviceId { get; set; }
        public string BannerAdId { get; set; }
        public string StandByAdId { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }

        public bool IsEnabled { get; set; }
        public string CampaignDescription { get; set; }

        #region ICloneable Members
        /// <summary>
        /// Shallow copy; every field is a value type or a string, so the copy can be edited
        /// independently.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
