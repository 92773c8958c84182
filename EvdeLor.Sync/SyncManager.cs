/*
 * Builds, for this device, the campaign and resource XML files a front end reads, and downloads
 * the resource files they refer to. One shared instance holds the device configuration and
 * resources folder that InitSync sets. StartSync reads both, so it must run after InitSync or it
 * fails on a null configuration. StartSync gathers resources from the theme's banner and standby
 * layouts. Then, for each future campaign that lists this device, it builds a CampaignDetail with
 * device, theme and advertisement entries, adding each resource it meets to one list. Last, it
 * creates missing folders, downloads missing or outdated files, and writes the resource XML and
 * then the campaign XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonUtility.Logging;
using GarbeRel.CommonUtility.Helper;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;

namespace EvdeLor.Sync
{
    public sealed class SyncManager
    {
        private static SyncManager instance;

        /// <summary>
        /// Created on first access; the private constructor keeps this the only instance.
        /// </summary>
        public static SyncManager Instance => instance ?? (instance = new SyncManager());
        public DeviceConfig DeviceConfiguration { get; private set; }
        public string ResourcesFolder { get; private set; }

        private static readonly ILog Log = RestoLogManager.GetLogger<SyncManager>();

        private SyncManager() { }

        /// <summary>
        /// Both values are required. Calling this again replaces them for later StartSync calls.
        /// </summary>
        public void InitSync(DeviceConfig deviceConfiguration, string resourcesLocation)
        {
            if (deviceConfiguration == null)
                throw new ArgumentNullException(nameof(deviceConfiguration));
            if (resourcesLocation == null)
                throw new ArgumentNullException(nameof(resourcesLocation));

            DeviceConfiguration = deviceConfiguration;
            ResourcesFolder = resourcesLocation;
        }

        public void StartSync(string campaignFileName, string resourceFileName)
        {
            Log.Info("StartSync Started");

            //Campaign xml dosyayı çekmek için bu kullanılır
            var campaignFront = new CampaignFront();
            // Collects every resource met below, in order and without removing repeats; it drives
            // both the downloads and the resource XML.
            var resourceList = new List<ResourceModel>();

            //FutureCampaign listesini al
            var oFutureCampaignList = new CampaignManager().SelectFutureCampaigns();

            //Layout'tan Resource çekme tüm layoutlarda resource var ise al
            IEnumerable<ControlXmlTemplate> oBannerControlListTemp = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(DeviceConfiguration.Theme.Layout_BannerAdId.ControlXml).FindAll(v => v.ControlType == "ImageTemplate").ToList();
            // Only controls whose type is "ImageTemplate" are read, and an empty ResourceName adds
            // nothing.
            foreach (ControlXmlTemplate oControlTemp in oBannerControlListTemp)
            {
                if (oControlTemp.ResourceName != "")
                    resourceList.Add(new ResourceManager().SelectResource(oControlTemp.ResourceName));
            }
            IEnumerable<ControlXmlTemplate> oStandByControlListTemp = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(DeviceConfiguration.Theme.Layout_StandByAdId.ControlXml).FindAll(v => v.ControlType == "ImageTemplate").ToList();
            foreach (ControlXmlTemplate oControlTemp in oStandByControlListTemp)
            {
                if (oControlTemp.ResourceName != "")
                    resourceList.Add(new ResourceManager().SelectResource(oControlTemp.ResourceName));
            }
            //Campaign listesini dön
            foreach (CampaignModel oFutureCampaign in oFutureCampaignList)
            {
                //FutureCampaign'dan CampaignDetail oluştur
                var oCampaignDetail = new CampaignDetail { CampaignModel = oFutureCampaign };

                //FutureCampaign içindeki deviceId deserialize et
                var serializableIdList = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(oFutureCampaign.DeviceId);

                //FutureCampaign içinde kampanyanın oluştuğu cihaz var ise
                if (serializableIdList.Find(v => v.SerializableItemId == DeviceConfiguration.Device.Id) != null)
                {
                    #region Theme Device Op

                    //Tüm cihazları dön, cihaz setini oluştur
                    foreach (SerializableId oItem in serializableIdList)
                    {
                        // One entry is added per id in the campaign's device list. oItem is not
                        // read, so each entry is built from this device's own configuration and
                        // theme.
                        var oDeviceVsTheme = new DeviceVsTheme();
                        var oThemeVsLayout = new ThemeVsLayout();

                        oDeviceVsTheme.DeviceModel = DeviceConfiguration.Device;
                        oThemeVsLayout.ThemeModel = DeviceConfiguration.Theme;
                        oThemeVsLayout.BannerLayout = DeviceConfiguration.Theme.Layout_BannerAdId;
                        oThemeVsLayout.StandByLayout = DeviceConfiguration.Theme.Layout_StandByAdId;
                        //Layoutlardan Resource çekme dönen layoutlarda
                        IEnumerable<ControlXmlTemplate> oBannerVsControlListTemp = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(oThemeVsLayout.BannerLayout.ControlXml).FindAll(v => v.ControlType == "ImageTemplate").ToList();
                        // These are the same layouts read above, so their resources are added
                        // again once per device id. For example, a campaign listing three devices
                        // adds them three more times.
                        foreach (ControlXmlTemplate oControlTemp in oBannerVsControlListTemp)
                        {
                            if (oControlTemp.ResourceName != "")
                                resourceList.Add(new ResourceManager().SelectResource(oControlTemp.ResourceName));
                        }
                        IEnumerable<ControlXmlTemplate> oStandByVsControlListTemp = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(oThemeVsLayout.StandByLayout.ControlXml).FindAll(v => v.ControlType == "ImageTemplate").ToList();
                        foreach (ControlXmlTemplate oControlTemp in oStandByVsControlListTemp)
                        {
                            if (oControlTemp.ResourceName != "")
                                resourceList.Add(new ResourceManager().SelectResource(oControlTemp.ResourceName));
                        }
                        // The layouts and their theme are wrapped into the device entry before it
                        // joins the campaign detail.
                        oDeviceVsTheme.ThemeModel = oThemeVsLayout;
                        oCampaignDetail.DeviceVsThemeModel.Add(oDeviceVsTheme);
                    }

                    #endregion

                    #region BannerList Load 

                    //Kampanyanın Banner reklam listesini döndür
                    foreach (SerializableId oItem in SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(oFutureCampaign.BannerAdId))
                    {
                        var oAdvertiseVsResource = new AdvertiseVsResource();
                        // The ad id comes from the campaign's BannerAdId XML; the looked-up
                        // advertisement decides which resource is fetched.
                        oAdvertiseVsResource.AdvertiseModel = new AdvertiseManager().SelectAdvertise(oItem.SerializableItemId);
                        // An advertisement with no resource has nothing to show and is left out.
                        if (oAdvertiseVsResource.AdvertiseModel.ResourceId == null)
                            continue;
                        oAdvertiseVsResource.ResourceModel = new ResourceManager().SelectResource(oAdvertiseVsResource.AdvertiseModel.ResourceId.Value);
                        resourceList.Add(oAdvertiseVsResource.ResourceModel);
                        oCampaignDetail.BannerAdvertiseList.Add(oAdvertiseVsResource);
                    }

                    #endregion

                    #region StandByList Load 

                    //Kampanyanın StandBy reklam listesini döndür
                    foreach (SerializableId oItem in SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(oFutureCampaign.StandByAdId))
                    {
                        var oAdvertiseVsResource = new AdvertiseVsResource();
                        oAdvertiseVsResource.AdvertiseModel = new AdvertiseManager().SelectAdvertise(oItem.SerializableItemId);
                        // As with banners, a standby advertisement without a resource is skipped.
                        if (oAdvertiseVsResource.AdvertiseModel.ResourceId == null)
                            continue;
                        oAdvertiseVsResource.ResourceModel = new ResourceManager().SelectResource(oAdvertiseVsResource.AdvertiseModel.ResourceId.Value);
                        resourceList.Add(oAdvertiseVsResource.ResourceModel);
                        oCampaignDetail.StandByAdvertiseList.Add(oAdvertiseVsResource);
                    }

                    #endregion

                    // Only campaigns whose device list contains this device are kept; the rest are
                    // left out of the campaign XML.
                    campaignFront.CampaignDetailList.Add(oCampaignDetail);
                }
            }

            // Serialized before any download, so download failures do not change the campaign XML.
            // The text is only written to disk at the end.
            var strCampaignXml = SerializationHelper.SerializeObjectByXmlSerializer(campaignFront);

            // ToList forces the lazy query so the directories are actually created. A bare file
            // name gives an empty directory name, which is skipped: CreateDirectory would throw.
            new[] { ResourcesFolder, Path.GetDirectoryName(campaignFileName), Path.GetDirectoryName(resourceFileName) }
                .Where(path => path != "" && !Directory.Exists(path))
                .Select(path => Directory.CreateDirectory(path)).ToList();

            // A repeated resource in the list is checked again, but the date test below skips it
            // once its file has been written.
            Log.Info("Downloading resources.");

            //Dönen reklamları local'e sync yap
            foreach (ResourceModel oResource in resourceList)
            {
                // Each resource has its own try, so one failed download is logged and the loop
                // goes on. That resource still appears in the resource XML.
                try
                {
                    //Dosya formatı
                    var strFileName = oResource.Id.ToString() + oResource.Extension;
                    Log.Info("ResourceName : {0}", strFileName);
                    // For example, Id 42 with Extension ".png" gives "42.png" inside
                    // ResourcesFolder.
                    var strFullPath = Path.Combine(ResourcesFolder, strFileName);
                    //Dosya var ve kaynak sonradan güncellenmemiş ise tekrar indirme
                    var dResourceDate = oResource.UpdatedDate ?? oResource.CreatedDate;
                    // Downloads when the file is missing or the resource date is later than the
                    // file's write time. If both dates are null, the comparison is false and an
                    // existing file is kept. For example, CreatedDate 10:00 against a file written
                    // at 9:00 triggers a download.
                    if (!File.Exists(strFullPath) || dResourceDate > File.GetLastWriteTime(strFullPath))
                    {
                        // The content is fetched by ResourceName, while the local file is named by
                        // Id.
                        var bResource = new ResourceManager().SelectResourceFromResourceName(oResource.ResourceName);
                        // Any older copy is overwritten. The write time set next then equals the
                        // resource date, so the following run sees 10:00 > 10:00 as false and
                        // skips it.
                        File.WriteAllBytes(strFullPath, bResource);
                        // The file carries the resource's own date, so only the back office's clock is compared.
                        if (dResourceDate.HasValue)
                            File.SetLastWriteTime(strFullPath, dResourceDate.Value);
                        Log.Info("Resource: {0}, completed.", strFileName);
                    }
                }
                catch (Exception exception)
                {
                    // Only the error is logged; the file name logged above identifies which
                    // resource failed.
                    Log.Error(exception);
                }
            }

            Log.Info("Resource download completed");

            //Resource xml dosyasını kaydet
            var strResource = SerializationHelper.SerializeObjectsByXmlSerializer(resourceList);
            // Written before the campaign XML. If this write throws, the campaign XML is not
            // written.
            File.WriteAllText(resourceFileName, strResource);

            //Campaign xml dosyasını ön tarafta kaydet
            File.WriteAllText(campaignFileName, strCampaignXml);
            // Reached only when both files have been written.
            Log.Info("StartSync Completed");
        }
    }
}
