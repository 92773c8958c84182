using System.Waf.Applications;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Campaign
{
    /// <summary>
    /// Campaign View interface
    /// </summary>
    public interface ICampaignView : IChildDialogView, IView
    {
        /// <summary>
        /// Clears the list of banner ad.
        /// </summary>
        void ClearListOfBannerAd();

        /// <summary>
        /// Refreshes the banner ad.
        /// </summary>
        void RefreshBannerAd();

        /// <summary>
        /// Clears the list of standby ad.
        /// </summary>
        void ClearListOfStandByAd();

        /// <summary>
        /// Refreshes the stand by ad.
        /// </summary>
        void RefreshStandByAd();
    }
}
