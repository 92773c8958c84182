using System.Collections.Generic;
using EvdeLor.DAL.DataHandlers;
using EvdeLor.DAL.Objects;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;

namespace EvdeLor.BAL.Managers
{
    public class AdTypeManager
    {
        #region Public Methods
        /// <summary>
        /// Opens and disposes its own unit of work, so the returned dictionary carries no tracking
        /// context.
        /// </summary>
        public Dictionary<int, string> SelectAdTypeName()
        {
            using (EFUnitOfWork _eFUnitOfWork = new EFUnitOfWork())
            using (AdTypeDataHandler AdTypeDataHandler = new AdTypeDataHandler(_eFUnitOfWork.DataContainer))
                return AdTypeDataHandler.SelectAdTypeName();
        }
        #endregion
    }
}
