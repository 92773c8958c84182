/*
 * Holds monitor device data in two near-identical classes that differ in their defaults and in one
 * property. MonitorDevice also carries its ThemeModel and leaves IsActive null until it is set,
 * while DeviceModel starts active and has no theme object. Both derive a status icon path from
 * IsOnline and offer shallow copies through Clone.
 */
using System;
using System.Windows;
namespace EvdeLor.BAL.Model
{
    /// <summary>
    /// No constructor, so IsActive and Theme both start null.
    /// </summary>
    public class MonitorDevice : ICloneable
    {
        public int Id { get; set; }
        public string DeviceName { get; set; }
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
        public ThemeModel Theme { get; set; }

        public bool IsSelected { get; set; }

        public bool IsOnline { get; set; }

        /// <summary>
        /// Recomputed on each read from IsOnline, choosing between two relative image paths.
        /// </summary>
        public string StatusImage
        {
            get
            {
                return IsOnline
                           ? "..\\Images\\online_16x16.png"
                           : "..\\Images\\offline_16x16.png";
            }
        }

        public Nullable<DateTime> AliveTimeStamp { get; set; }



        #region ICloneable Members
        /// <summary>
        /// Shallow copy: the clone shares the same ThemeModel instance, so edits to its theme show
        /// in the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }


    /// <summary>
    /// Same fields as MonitorDevice except Theme, so ThemeId is its only link to a theme.
    /// </summary>
    public class DeviceModel : ICloneable
    {
        public DeviceModel()
        {
            IsActive = true;
        }

        public int Id { get; set; }
        public string DeviceName { get; set; }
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
        public bool IsSelected { get; set; }

        public bool IsOnline { get; set; }

        public string StatusImage
        {
            get
            {
                return IsOnline
                           ? "..\\Images\\online_16x16.png"
                           : "..\\Images\\offline_16x16.png";
            }
        }

        public Nullable<DateTime> AliveTimeStamp { get; set; }



        #region ICloneable Members
        /// <summary>
        /// Every field is a value or a string, so the shallow copy behaves as an independent one.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
