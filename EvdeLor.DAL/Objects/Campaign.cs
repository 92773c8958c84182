/*
 * Entity for a campaign that runs between two dates, with its device and ad references held as
 * strings.
 */
namespace EvdeLor.DAL.Objects
{
    using System;
    
    public partial class Campaign
    {
        public int Id { get; set; }
        public string CampaignName { get; set; }
        /// <summary>
        /// SelectTodaysCampaign keeps a campaign when DateTime.Now lies between StartDate and
        /// EndDate, with both ends included.
        /// </summary>
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public string DeviceId { get; set; }
        public string BannerAdId { get; set; }
        public string StandByAdId { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }
        /// <summary>
        /// Unlike IsActive this is not nullable. SelectFutureCampaigns requires both flags to be
        /// true.
        /// </summary>
        public bool IsEnabled { get; set; }
        public string CampaignDescription { get; set; }
    }
}
