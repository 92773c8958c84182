/*
 * Reads ad types through the entity context inherited from GenericDataHandler<AdType>. Its single
 * query turns the AdType rows into an Id-to-name lookup.
 */
using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;
using EvdeLor.DAL.Base;
using System.Linq;
using System.Collections.Generic;

namespace EvdeLor.DAL.DataHandlers
{
    public class AdTypeDataHandler : GenericDataHandler<AdType>
    {
        /// <summary>
        /// Constructor of AdTypeDataHandler class
        /// </summary>
        /// <param name="db"></param>
        public AdTypeDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {

        }


        #region SelectMethodsOfAdTypeDataHandler

        /// <summary>
        /// Selects AdTypeName and Id of AdTypes from AdType table.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, string> SelectAdTypeName()
        {
            // Only Id and AdTypeName are projected, so the query fetches two columns instead of
            // whole AdType entities. Rows are sorted by name before they are copied.
            var query = from v in this.DataContext.AdTypes
                        orderby v.AdTypeName
                        select new
                        {
                            v.Id,
                            v.AdTypeName
                        };
            // Id is the key, so a repeated Id would make ToDictionary throw. An empty table gives
            // an empty dictionary.
            return query.ToDictionary(t => t.Id, t => t.AdTypeName);
        }

        #endregion


    }
}
