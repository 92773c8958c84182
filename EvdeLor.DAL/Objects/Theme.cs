/*
 * Entity for a display theme: resolution, orientation, optional banner and standby ids, the
 * devices using it and two Layout navigations.
 */
namespace EvdeLor.DAL.Objects
{
    using System;
    using System.Collections.Generic;
    
    public partial class Theme
    {
        public Theme()
        {
            // Starts empty so that Devices is never null on a new Theme.
            this.Devices = new HashSet<Device>();
        }
    
        public int Id { get; set; }
        public string ThemeName { get; set; }
        public string Resolution { get; set; }
        /// <summary>
        /// Both ids are nullable, so a theme may have neither.
        /// </summary>
        public Nullable<int> BannerAdId { get; set; }
        public Nullable<int> StandByAdId { get; set; }
        public bool IsLandscape { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }
    
        public virtual ICollection<Device> Devices { get; set; }
        /// <summary>
        /// Named to match the Themes_BannerAdId and Themes_StandByAdId collections on Layout.
        /// </summary>
        public virtual Layout Layout_BannerAdId { get; set; }
        public virtual Layout Layout_StandByAdId { get; set; }
    }
}
