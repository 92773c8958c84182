/*
 * Theme record with resolution, orientation, ad ids and audit fields, serialisable with
 * XmlSerializer under the root element ThemeModel. New themes start landscape and active. Two
 * initialisers each build a fresh LayoutModel from a pair of named base templates, one for the
 * layout XML and one for the control XML, and replace whatever banner or standby layout was set
 * before.
 */
using System;
using System.Xml.Serialization;
using EvdeLor.BAL.Managers;

namespace EvdeLor.BAL.Model
{
    [XmlRoot("ThemeModel")]
    public class ThemeModel : ICloneable
    {
        public ThemeModel()
        {
            IsLandscape = true;
            IsActive = true;
        }

        public int Id { get; set; }
        public string ThemeName { get; set; }
        public string Resolution { get; set; }
        public Nullable<int> BannerAdId { get; set; }
        public Nullable<int> StandByAdId { get; set; }
        public bool IsLandscape { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }

        public virtual LayoutModel Layout_BannerAdId { get; set; }
        public virtual LayoutModel Layout_StandByAdId { get; set; }

        public void InitBannerLayout()
        {
            BaseTemplateManager manager = new BaseTemplateManager();
            LayoutModel layoutModel = new LayoutModel();
            // Makes two lookups per call through one new BaseTemplateManager; the previous
            // Layout_BannerAdId object is replaced, not edited.
            layoutModel.LayoutXml = manager.SelectBaseTemplate("BannerNewLayout");
            layoutModel.ControlXml = manager.SelectBaseTemplate("BannerNewLayout Control");
            this.Layout_BannerAdId = layoutModel;
        }

        public void InitStandByLayout()
        {
            BaseTemplateManager manager = new BaseTemplateManager();
            LayoutModel layoutModel = new LayoutModel();
            layoutModel.LayoutXml = manager.SelectBaseTemplate("StandByNewLayout");
            layoutModel.ControlXml = manager.SelectBaseTemplate("StandByNewLayout Control");
            this.Layout_StandByAdId = layoutModel;
        }

        #region ICloneable Members
        /// <summary>
        /// Shallow copy: the layouts are shared, so editing a clone's layout XML changes the
        /// original, while calling an initialiser on the clone only swaps the clone's own
        /// reference.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
