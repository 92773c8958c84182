using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;
using EvdeLor.DAL.Base;
using System.Linq;
using System.Data.Entity;
using System.Collections.Generic;

namespace EvdeLor.DAL.DataHandlers
{
    public class AppSettingsDataHandler : GenericDataHandler<AppSetting>
    {
        /// <summary>
        /// Constructor of AppSettingsDataHandler class
        /// </summary>
        /// <param name="db"></param>
        public AppSettingsDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {

        }


        #region UpdateMethodsOfAppSettingsDataHandler

        /// <summary>
        /// Updates AppConfig in AppConfig table.
        /// </summary>
        /// <param name="pAppSetting"></param>
        public void UpdateAppSetting(AppSetting pAppSetting)
        {
            Attach(pAppSetting);
        }

        #endregion

        #region SelectMethodsOfAppConfigDataHandler

        /// <summary>
        /// Selects all appconfigs from AppConfig table.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<AppSetting> SelectAllAppSettings()
        {
            return SelectAll();
        }

        /// <summary>
        /// Selects the given appconfig from Appconfig.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public AppSetting SelectOne(int id)
        {
            return SelectOne(v => v.Id == id);
        }

        /// <summary>
        /// Finds the value of given AppSetting in AppConfig table.
        /// </summary>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string GetValueFromAppSettings(string sKey)
        {

            // The key must exist. When no row matches, FirstOrDefault yields null and reading
            // Value throws. Use SelectAppSettingByKey when the key may be absent.
            return Find(v => v.Key == sKey).FirstOrDefault().Value;
        }

        /// <summary>
        /// Finds appconfig by given key in Appconfig table.
        /// </summary>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public AppSetting SelectAppSettingByKey(string sKey)
        {

            // Returns null when no row has this key.
            return Find(v => v.Key == sKey).FirstOrDefault();

        }

        #endregion


    }
}
