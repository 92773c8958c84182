/*
 * Business-layer service for screen layouts. Each method that reaches the data layer opens an
 * EFUnitOfWork, wraps its DataContainer in a LayoutDataHandler and makes one handler call,
 * committing only for inserts and updates. The two converters map just Id, LayoutXml and
 * ControlXml between the Layout entity and LayoutModel. Unlike the device and resource managers,
 * no user or time stamps are set on writes.
 */
using System;
using System.Collections.Generic;
using EvdeLor.DAL.Objects;
using EvdeLor.DAL.DataHandlers;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
namespace EvdeLor.BAL.Managers
{
    public class LayoutManager
    {
        /// <summary>
        /// The returned Id is read from the converted Layout after the commit, not from
        /// pLayoutModel, which this method leaves unchanged.
        /// </summary>
        public int InsertLayout(LayoutModel pLayoutModel)
        {
            Layout lLayout;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (LayoutDataHandler lLayoutDataHandler = new LayoutDataHandler(lEFUnitOfWork.DataContainer))
                {
                    lLayout = ConvertLayoutModelToLayoutObject(pLayoutModel);
                    lLayoutDataHandler.InsertLayout(lLayout);
                    lEFUnitOfWork.CommitChanges();
                }
            }
            return lLayout.Id;
           
        }

        /// <summary>
        /// The model is converted whole, so both XML fields are sent to the handler exactly as the
        /// model holds them, null included.
        /// </summary>
        public void UpdateLayout(LayoutModel pLayoutModel)
        {
            Layout lLayout;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (LayoutDataHandler lLayoutDataHandler = new LayoutDataHandler(lEFUnitOfWork.DataContainer))
                {
                    lLayout = ConvertLayoutModelToLayoutObject(pLayoutModel);
                    lLayoutDataHandler.UpdateLayout(lLayout);
                    lEFUnitOfWork.CommitChanges();
                }
            }
        }


        /// <summary>
        ///  Get Layout Xml By Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetLayoutXmlById(int id)
        {
            Layout  lLayout;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (LayoutDataHandler lLayoutDataHandler = new LayoutDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // The data-layer call returns the full Layout entity; only LayoutXml is
                    // passed back.
                    lLayout = lLayoutDataHandler.SelectLayout(id);
                }
            }
            // An unknown id gives null.
            return ConvertLayoutObjectToLayoutModel(lLayout)?.LayoutXml;
        }


        /// <summary>
        /// Returns null when the handler returns null, through the converter's null check.
        /// </summary>
        public LayoutModel SelectLayout(int id)
        {
            Layout lLayout;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (LayoutDataHandler lLayoutDataHandler = new LayoutDataHandler(lEFUnitOfWork.DataContainer))
                {
                    lLayout = lLayoutDataHandler.SelectLayout(id);
                }
            }
            return ConvertLayoutObjectToLayoutModel(lLayout);
        }


        public List<LayoutModel> SelectAllLayouts()
        {
            List<Layout> lLayoutList;
            List<LayoutModel> lLayoutModelList = new List<LayoutModel>();

            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (LayoutDataHandler lLayoutDataHandler = new LayoutDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // The handler already yields a List, so the rows are in memory before the unit
                    // of work is disposed, and the loop converts them afterwards.
                    lLayoutList = lLayoutDataHandler.SelectAllLayouts();
                }
            }
            foreach (Layout  lLayout in lLayoutList)
            {
                LayoutModel lLayoutModel = ConvertLayoutObjectToLayoutModel(lLayout);
                       lLayoutModelList.Add(lLayoutModel);
            }
            return lLayoutModelList;
        }


        /// <summary>
        /// ConvertLayoutObjectToLayoutModel
        /// </summary>
        /// <param name="pLayout"></param>
        /// <returns></returns>
        public LayoutModel ConvertLayoutObjectToLayoutModel(Layout pLayout)
        {
            // Null for no layout, like the device and resource converters.
            if (pLayout == null)
                return null;
            // Maps the same three fields as ConvertLayoutModelToLayoutObject, so a model read here
            // and written back keeps all three.
            return new LayoutModel
            {
                Id = pLayout.Id,
                LayoutXml = pLayout.LayoutXml,
                ControlXml = pLayout.ControlXml,
            };
        }

        /// <summary>
        /// Convert Layout Model To Layout Object
        /// </summary>
        /// <param name="pLayoutModel"></param>
        /// <returns></returns>
        public Layout ConvertLayoutModelToLayoutObject(LayoutModel pLayoutModel)
        {

            // There is no null check here, unlike the reverse converter, so pLayoutModel must be
            // non-null.
            return new Layout
        {
                Id=pLayoutModel.Id,
                LayoutXml = pLayoutModel.LayoutXml,
                ControlXml = pLayoutModel.ControlXml,
              
            };
        }
    }
}
