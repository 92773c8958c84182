using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;
using EvdeLor.DAL.Base;
using System.Linq;

namespace EvdeLor.DAL.DataHandlers
{
    public class BaseTemplateDataHandler : GenericDataHandler<BaseTemplate>
    {
        /// <summary>
        /// Constructor of BaseTemplateDataHandler class
        /// </summary>
        /// <param name="db"></param>
        public BaseTemplateDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {

        }


        #region SelectMethodsOfBaseTemplateDataHandler

        /// <summary>
        /// Selects BaseTemplate with given BaseTemplateName from BaseTemplate table.
        /// </summary>
        /// <param name="baseTemplateName"></param>
        /// <returns></returns>
        public BaseTemplate SelectBaseTemplate(string baseTemplateName)
        {
            // Exact name match; what happens with zero or several matches is decided by SelectOne.
            return SelectOne(v => v.BaseTemplateName == baseTemplateName);
        }

        #endregion


    }
}
