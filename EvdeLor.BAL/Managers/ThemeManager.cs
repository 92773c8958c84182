/*
 * Business-layer create, read, update and soft-delete for themes. Each call opens its own
 * EFUnitOfWork and ThemeDataHandler, maps between the Theme entity and ThemeModel, and commits
 * once at the end. Insert first stores the banner and stand-by layouts through LayoutManager and
 * copies their new ids into the theme. Update changes whichever layouts the model carries. Audit
 * fields are stamped from ConfigurationManager.CurrentUser, which UserManager.ValidateLogin
 * assigns on a successful login, and from the local clock.
 */
#region Using directives

using System.Collections.Generic;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
using EvdeLor.DAL.DataHandlers;
using System.Linq;
using System;
using EvdeLor.DAL.Objects;

#endregion

namespace EvdeLor.BAL.Managers
{
    /// <summary>
    /// Manager class for Theme object.
    /// </summary>
    public class ThemeManager
    {
        /// <summary>
        /// Method to Insert Data in Themes.
        /// </summary>
        /// <param name="pThemeModel"></param>
        /// <returns>a int value.</returns>
        public int InsertTheme(ThemeModel pThemeModel)
        {
            Theme oThemeObj;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (ThemeDataHandler oThemeDataHandler = new ThemeDataHandler(oEFUnitOfWork.DataContainer))
                {
                    LayoutManager oLayoutManager = new LayoutManager();
                    pThemeModel.CreatedBy = ConfigurationManager.CurrentUser.Id;
                    pThemeModel.CreatedDate = DateTime.Now;
                    
                    // Both layout models are used without a null check, unlike in UpdateTheme. The
                    // id that InsertLayout returns is written back to the layout model and copied
                    // into BannerAdId or StandByAdId, so the conversion below carries the link.
                    LayoutModel oBannerLayoutModel = pThemeModel.Layout_BannerAdId;
                    oBannerLayoutModel.Id = oLayoutManager.InsertLayout(oBannerLayoutModel);
                    pThemeModel.BannerAdId = oBannerLayoutModel.Id;

                    LayoutModel oStandByLayoutModel = pThemeModel.Layout_StandByAdId;
                    oStandByLayoutModel.Id = oLayoutManager.InsertLayout(oStandByLayoutModel);
                    pThemeModel.StandByAdId = oStandByLayoutModel.Id;
                    
                    oThemeObj = ConvertThemeModelToThemeObject(pThemeModel);
                    oThemeDataHandler.InsertTheme(oThemeObj);
                    // The returned Id is read from the entity after CommitChanges, so it reflects
                    // whatever the save wrote back to it.
                    oEFUnitOfWork.CommitChanges();
                }
            }
            return oThemeObj.Id;
        }

        /// <summary>
        /// Method to Update Data in Themes.
        /// </summary>
        /// <param name="pThemeModel"></param>
        public void UpdateTheme(ThemeModel pThemeModel)
        {
            Theme oThemeObj;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (ThemeDataHandler oThemeDataHandler = new ThemeDataHandler(oEFUnitOfWork.DataContainer))
                {

                    pThemeModel.UpdatedBy = ConfigurationManager.CurrentUser.Id;
                    pThemeModel.UpdatedDate = DateTime.Now;
                    LayoutManager oLayoutManager = new LayoutManager();
                   
                    // A null layout model is skipped. The theme's BannerAdId and StandByAdId are
                    // still written from the model as they are.
                    LayoutModel oBannerLayoutModel = pThemeModel.Layout_BannerAdId;
                    if (oBannerLayoutModel != null)
                        oLayoutManager.UpdateLayout(oBannerLayoutModel);

                    LayoutModel oStandByLayoutModel = pThemeModel.Layout_StandByAdId;
                    if (oStandByLayoutModel != null)
                        oLayoutManager.UpdateLayout(oStandByLayoutModel);
                    oThemeObj = ConvertThemeModelToThemeObject(pThemeModel);
                    oThemeDataHandler.UpdateTheme(oThemeObj);
                    oEFUnitOfWork.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Method to Delete Data in Themes.
        /// </summary>
        /// <param name="id"></param>
        public void DeleteTheme(int id)
        {
            // Soft delete: the row stays, IsActive is cleared, and UpdateTheme stamps UpdatedBy
            // and UpdatedDate. An inactive theme is left untouched. The model from SelectTheme
            // never has its layout models set by the converter.
            ThemeModel oThemeModelObj = SelectTheme(id);
            if (oThemeModelObj.IsActive == true)
            {
                oThemeModelObj.IsActive = false;
                UpdateTheme(oThemeModelObj);
            }
           
         }

        /// <summary>
        /// Method to Select All the Themes.
        /// </summary>
        /// <returns> a list of ThemeModel object</returns>
        public List<ThemeModel> SelectAllThemes()
        {
            ThemeModel tempThemeModelObj;
            List<ThemeModel> tempThemeModels = new List<ThemeModel>();

            List<Theme> tempThemes;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (ThemeDataHandler oThemeDataHandler = new ThemeDataHandler(oEFUnitOfWork.DataContainer))
                {
                    // ToList loads the rows before the unit of work is disposed, so the conversion
                    // after the using blocks works on entities already in memory.
                    tempThemes = oThemeDataHandler.SelectAllThemes().ToList();
                }
            }
            foreach (Theme item in tempThemes)
            {
                tempThemeModelObj = ConvertThemeObjectToThemeModel(item);
                tempThemeModels.Add(tempThemeModelObj);
            }
            return tempThemeModels;
        }

        /// <summary>
        /// Method to Select Theme.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>ThemeModel object.</returns>
        public ThemeModel SelectTheme(int id)
        {
            Theme tempTheme;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (ThemeDataHandler oThemeDataHandler = new ThemeDataHandler(oEFUnitOfWork.DataContainer))
                {
                    tempTheme = oThemeDataHandler.SelectTheme(id);
                }
            }
            // A null result from the data handler makes the converter throw NullReferenceException
            // when it reads Id.
            return ConvertThemeObjectToThemeModel(tempTheme);
        }

        /// <summary>
        /// Method Find Theme.
        /// </summary>
        /// <returns>a list of Theme object.</returns>
        public List<Theme> Find()
        {
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (ThemeDataHandler oThemeDataHandler = new ThemeDataHandler(oEFUnitOfWork.DataContainer))
                {
                    // Returns entities, not models. ToList runs the query before the handler and
                    // unit of work are disposed, so the list stays usable after return.
                    return oThemeDataHandler.Find().ToList();
                }
            }
        }


        /// <summary>
        /// Method to Convert ThemeObject to ThemeModel.
        /// </summary>
        /// <remarks>This function uses properties of the ThemeModel Class.
        /// This function is used to convert the Theme object to ThemeModel Object.</remarks>
        /// <param name="pTheme"></param>
        /// <returns>ThemeModel Object</returns>
        public ThemeModel ConvertThemeObjectToThemeModel(Theme pTheme)
        {
            // Copies scalar columns and the two layout ids only. Layout_BannerAdId and
            // Layout_StandByAdId are not filled.
            return new ThemeModel
            {
                Id = pTheme.Id,
                ThemeName = pTheme.ThemeName,
                Resolution = pTheme.Resolution,
                IsActive = pTheme.IsActive,
                CreatedBy = pTheme.CreatedBy,
                CreatedDate = pTheme.CreatedDate,
                UpdatedBy = pTheme.UpdatedBy,
                UpdatedDate = pTheme.UpdatedDate,
                IsLandscape = pTheme.IsLandscape,
                BannerAdId = pTheme.BannerAdId,
                StandByAdId = pTheme.StandByAdId,
           };
        }


        /// <summary>
        /// Method to Convert ThemeModel to Theme Object.
        /// </summary>
        /// <remarks>This function uses properties of the ThemeModel class.
        /// This function is used to convert the ThemeModel object to Theme Object.</remarks>
        /// <param name="pThemeModel"></param>
        /// <returns>Theme object.</returns>
        public Theme ConvertThemeModelToThemeObject(ThemeModel pThemeModel)
        {
            // Mirror of ConvertThemeObjectToThemeModel, field for field. Only BannerAdId and
            // StandByAdId carry the link to the layouts.
            return new Theme
           {
               Id = pThemeModel.Id,
               ThemeName = pThemeModel.ThemeName,
               Resolution = pThemeModel.Resolution,
               IsActive = pThemeModel.IsActive,
               CreatedBy = pThemeModel.CreatedBy,
               CreatedDate = pThemeModel.CreatedDate,
               UpdatedBy = pThemeModel.UpdatedBy,
               UpdatedDate = pThemeModel.UpdatedDate,
               IsLandscape = pThemeModel.IsLandscape,
               BannerAdId = pThemeModel.BannerAdId,
               StandByAdId = pThemeModel.StandByAdId,
           };
        }

        /// <summary>
        /// This method selectthemename
        /// </summary>
        public Dictionary<int, string> SelectThemeName()
        {
            // Both usings wrap the single return, so the dictionary is built before the handler
            // and the unit of work are disposed.
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            using (ThemeDataHandler oDataHandler = new ThemeDataHandler(oEFUnitOfWork.DataContainer))
                return oDataHandler.SelectThemeName();

         }


    }
}
