/*
 * Stores application settings as key/value rows and maps them to and from the properties of
 * AppSettingsModel by reflection, using each property name as the row key. Each read or write
 * opens its own unit of work and data handler and disposes them when the call ends. Writes commit
 * once, after all rows are changed. The remaining members look up single rows or values, or return
 * enum-derived strings from EnumsHelper.
 */
using EvdeLor.BAL.Helper;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
using EvdeLor.DAL.DataHandlers;
using EvdeLor.DAL.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvdeLor.BAL.Managers
{
    public class AppSettingsManager
    {
        public void UpdateAppSetting(AppSettingsModel pAppSettingsModel)
        {
            using (var unitOfWork = new EFUnitOfWork())
            using (var appSettingsHandler = new AppSettingsDataHandler(unitOfWork.DataContainer))
            {
                // Both public and non-public instance properties are included, so every such
                // property needs a matching row; its value is stored through ToString, e.g. an int
                // 25 becomes "25".
                foreach (var prop in pAppSettingsModel.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                {
                    var appSettingDAL = appSettingsHandler.SelectAppSettingByKey(prop.Name);
                    appSettingDAL.Value = prop.GetValue(pAppSettingsModel, null).ToString();
                    appSettingsHandler.UpdateAppSetting(appSettingDAL);
                }
                // A single commit after the loop saves all changed rows together.
                unitOfWork.CommitChanges();
            }
        }

        public AppSettingsModel SelectAll()
        {
            var appSettingsModel = new AppSettingsModel();
            List<AppSetting> lstAppSetting;
            using (var unitOfWork = new EFUnitOfWork())
            using (var appSettingsHandler = new AppSettingsDataHandler(unitOfWork.DataContainer))
                {
                    // ToList runs the query while the unit of work is still open, so the rows stay
                    // readable after it is disposed.
                    lstAppSetting = appSettingsHandler.SelectAllAppSettings().ToList();
                  
                }
             var properties = appSettingsModel.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
             foreach (var item in lstAppSetting)
                {
                    // Each stored key is expected to name a property of the model, and the name
                    // match is case-sensitive.
                    var property = properties.FirstOrDefault(v => v.Name == item.Key);
                    var type = property.PropertyType;
                    // Converts the stored text to the property's type, e.g. "25" for an int
                    // property becomes 25.
                    var value = Convert.ChangeType(item.Value, type);
                    property.SetValue(appSettingsModel, value, null); 
                }
                return appSettingsModel;
        }

        public AppSetting SelectOne(int id)
        {
            using (var unitOfWork = new EFUnitOfWork())
            using (var appSettingsHandler = new AppSettingsDataHandler(unitOfWork.DataContainer))
                return appSettingsHandler.SelectOne(id) ;
            
        }
        public string GetValueFromAppSettings(EnumsHelper.AppSettingsEnum pEnum)
        {
            var appSettingKey = EnumsHelper.getAppSettingsEnumToString(pEnum);
            using (var unitOfWork = new EFUnitOfWork())
            using (var appSettingsHandler = new AppSettingsDataHandler(unitOfWork.DataContainer))
                return appSettingsHandler.GetValueFromAppSettings(appSettingKey);
                
        }
        public List<string> GetLanguageListFromHelper()
        {
            return EnumsHelper.GetLanguageEnumToString();
        }
        public void GetPropertiesFromAppSettingsModel(AppSettingsModel pAppSettingsModel)
        {
            // Sets each SMTP property to the key string of its enum entry, not to the stored
            // setting value.
            pAppSettingsModel.SMTPSERVER = EnumsHelper.getAppSettingsEnumToString(EnumsHelper.AppSettingsEnum.SMTP_SERVER);
            pAppSettingsModel.SMTPPORT = EnumsHelper.getAppSettingsEnumToString(EnumsHelper.AppSettingsEnum.SMTP_PORT); 
            pAppSettingsModel.SMTPUSERNAME = EnumsHelper.getAppSettingsEnumToString(EnumsHelper.AppSettingsEnum.SMTP_USERNAME); 
            pAppSettingsModel.SMTPPASSWORD = EnumsHelper.getAppSettingsEnumToString(EnumsHelper.AppSettingsEnum.SMTP_PASSWORD);
        }
    }
}
