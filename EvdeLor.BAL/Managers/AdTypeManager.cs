/*
 * Returns ad types as an id-to-name dictionary, opening a fresh unit of work and data handler for
 * the single query and disposing both before returning.
 */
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
        public Dictionary<int, string> SelectAdTypeName()
        {
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdTypeDataHandler adTypeDataHandler = new AdTypeDataHandler(unitOfWork.DataContainer))
                return adTypeDataHandler.SelectAdTypeName();
        }
        #endregion
    }
}
