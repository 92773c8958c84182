/*
 * Groups campaign data: a CampaignDetail bundles a campaign with its devices and themes and with
 * its banner and standby ads, each ad paired with its resource. Constructors create empty lists
 * and a fresh CampaignModel, so callers can add entries without null checks, and the IsShown flags
 * start false.
 */
using System.Collections.Generic;

namespace EvdeLor.BAL.Model
{
    public class CampaignFront
    {
        public CampaignFront()
        {
            CampaignDetailList = new List<CampaignDetail>();
        }
        public List<CampaignDetail> CampaignDetailList{get;set;}
    }

    public class CampaignDetail
    {
        public CampaignDetail()
        {
            BannerAdvertiseList = new List<AdvertiseVsResource>();
            StandByAdvertiseList = new List<AdvertiseVsResource>();
            this.CampaignModel = new CampaignModel();
            DeviceVsThemeModel = new List<DeviceVsTheme>();
            IsShown = false;
        }
        public CampaignModel CampaignModel { get; set; }
        public List<DeviceVsTheme> DeviceVsThemeModel { get; set; }
        public List<AdvertiseVsResource> BannerAdvertiseList { get; set; }
        public List<AdvertiseVsResource> StandByAdvertiseList { get; set; }

        public bool IsShown { get; set; }
    }

    public class AdvertiseVsResource
    {
        public AdvertiseVsResource()
        {
            IsShown = false;
        }
        public AdvertiseModel AdvertiseModel { get; set; }
        public ResourceModel ResourceModel { get; set; }
        public bool IsShown { get; set; }
    }

    /// <summary>
    /// No constructor, so both references start null until assigned, as in ThemeVsLayout.
    /// </summary>
    public class DeviceVsTheme
    {
        public DeviceModel DeviceModel { get; set; }
        public ThemeVsLayout ThemeModel { get; set; }
    }

    /// <summary>
    /// Pairs a theme with its separate banner and standby layouts.
    /// </summary>
    public class ThemeVsLayout
    {
        public ThemeModel ThemeModel { get; set; }
        public LayoutModel BannerLayout { get; set; }
        public LayoutModel StandByLayout { get; set; }
    }
}
